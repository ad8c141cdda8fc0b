/// <summary>
/// A withdrawal request's fields, all held as text, the amount included.
/// </summary>
public class WithdrawData
{
    public string userId;
    public string userMobileNo;
    public string orderId;
    public string paymentType;
    public string withdrawAmount;
}
