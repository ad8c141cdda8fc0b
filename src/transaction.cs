/*
 * One transaction from the server: loosely typed fields use dynamic, optional numbers are
 * nullable, and created is a DateTime.
 */
using System;

public class transaction
{
    public int? Iswin;
    public dynamic fromUserId;
    public string referalAmountBy;
    public dynamic referalAmount;
    public string type;
    public string status;
    public string gameType;
    public string winnigAmount;
    public string orderId;
    public dynamic amount;
    public dynamic tableId;
    public float? betvalue;
    public float? coins;
    public float? winWallet;
    public DateTime created;
}
