using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PAYMENT screen prefab: the amount field of the add cash pop-up.
/// </summary>
public static class PaymentView
{
    public static GameObject Build()
    {
        GameObject root = ViewBuilder.Prefab("PaymentScreen");
        ScreenScript screenScript = root.AddComponent<ScreenScript>();
        screenScript.screenType = ScreenType.PAYMENT;
        screenScript.animationDirection = AnimationDirection.SCALE;

        PaymentManager paymentManager = root.AddComponent<PaymentManager>();
        paymentManager.amountField = ViewBuilder.Make<InputField>(root.transform, "Panel/AmountField");
        return root;
    }
}
