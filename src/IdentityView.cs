/*
 * Builds the identity screen as a scaling main-menu screen and wires the status texts, raw images
 * and input fields of DummyIDVerification to children created under the Aadhaar and PAN paths.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The IDENTITY_SCREEN prefab: the Aadhaar and PAN panels with their statuses, images and fields.
/// </summary>
public static class IdentityView
{
    public static GameObject Build()
    {
        GameObject root = MainMenuView.NewScreen("IdentityScreen", AnimationDirection.SCALE);

        DummyIDVerification verification = root.AddComponent<DummyIDVerification>();
        Transform t = root.transform;
        // The Aadhaar panel gets front and back images; the PAN panel below has only a front
        // image.
        verification.adharStatus = ViewBuilder.Make<Text>(t, "Aadhaar/Status");
        verification.adharFront = ViewBuilder.Make<RawImage>(t, "Aadhaar/FrontImage");
        verification.adharBack = ViewBuilder.Make<RawImage>(t, "Aadhaar/BackImage");
        verification.adharName = ViewBuilder.Make<InputField>(t, "Aadhaar/NameField");
        verification.adharNumber = ViewBuilder.Make<InputField>(t, "Aadhaar/NumberField");
        verification.panStatus = ViewBuilder.Make<Text>(t, "PAN/Status");
        verification.panFront = ViewBuilder.Make<RawImage>(t, "PAN/FrontImage");
        verification.panName = ViewBuilder.Make<InputField>(t, "PAN/NameField");
        verification.panNumber = ViewBuilder.Make<InputField>(t, "PAN/NumberField");
        return root;
    }
}
