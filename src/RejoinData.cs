/*
 * Plain serializable record carrying user, table and points values, all kept as strings.
 */
using UnityEngine;

[System.Serializable]
public class RejoinData
{
    public string userId;
    public string tableId;
    public string points;
}
