using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PAYMENT screen prefab: the amount field of the add cash pop-up.
/// </summary>
public static class PaymentView
{
    public static GameObject Build()
    {
        GameObject root = MainMenuView.NewScreen("PaymentScreen", AnimationDirection.SCALE);

        PaymentManager paymentManager = root.AddComponent<PaymentManager>();
        paymentManager.amountField = ViewBuilder.Make<InputField>(root.transform, "Panel/AmountField");
        return root;
    }
}
