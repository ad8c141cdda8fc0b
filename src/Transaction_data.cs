/*
 * Holds a success code and transactions grouped as a list of lists.
 */
using System.Collections.Generic;

public class Transaction_data
{
    public int success;
    public List<List<transaction>> data;
}
