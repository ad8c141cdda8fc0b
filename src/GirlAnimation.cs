/*
 * A MonoBehaviour whose animator reference and state are set, but never used.
 */
using UnityEngine;

public class GirlAnimation : MonoBehaviour
{
    public int state;

    public Animator girlAnimation;

    private void girlTriggersHerself()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
