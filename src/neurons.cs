/*
 * Declares an empty class named neurons with no members.
 */
using System.Collections.Generic;

public class neurons { }
