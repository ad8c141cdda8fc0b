/*
 * Holds a list of Winners plus three integer paging fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class TournamentWinners
{
    public int currentIndex;
    public int maxIndex;
    public int maxValueInOnePage;
    public List<Winners> winners=new List<Winners>();
}
