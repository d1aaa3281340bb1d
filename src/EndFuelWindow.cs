/*
 * Shows a fuel popup built once from the UI/FuelPopup resource and routes its two buttons: one
 * hides it and runs the closed callback, the other hides it and opens the fuel shop. The popup and
 * all callbacks live in static fields, so Show needs no instance, and each Show replaces the
 * callbacks left by the one before.
 */
using UnityEngine;
using Dordevel;

public class EndFuelWindow : MonoBehaviour
{

    public static EndFuelWindow instance;
    static System.Action EndFuelClosed;
    static System.Action onShop1;
    static System.Action onShop2;
    static System.Action onShop3;


    static GameObject EndFuelScreen = null;
    void Awake()
    {
        instance = this;
        if (EndFuelScreen == null)
        {
            GameObject o = Resources.Load("UI/FuelPopup") as GameObject;
            EndFuelScreen = Instantiate(o, o.transform.position, o.transform.rotation);
            EndFuelScreen.name = "FuelPopup";
            EndFuelScreen.SetActive(false);
        }
    }

    public static void Show(System.Action onClosed = null, System.Action onShop1 = null, System.Action onShop2 = null, System.Action onShop3 = null)
    {
        EndFuelClosed = onClosed;
        EndFuelWindow.onShop1 = onShop1;
        EndFuelWindow.onShop2 = onShop2;
        EndFuelWindow.onShop3 = onShop3;
        if (EndFuelScreen == null)
        {
            GameObject o = Resources.Load("UI/FuelPopup") as GameObject;
            EndFuelScreen = Instantiate(o, o.transform.position, o.transform.rotation);
            EndFuelScreen.name = "FuelPopup";
            EndFuelScreen.SetActive(false);
        }
        if (EndFuelScreen != null)
        {
            EndFuelScreen.SetActive(true);

            Analytics.LogEvent("end_fuel_show");
        }
    }

    public static void OpenShop()
    {
        SoundManager.Play("click");
        // The three shop callbacks map by position onto ShowFuel's onClosed, onBuySuccess and
        // onBuyFail, so onShop1 runs when the shop closes.
        ShopWindow.ShowFuel(onShop1, onShop2, onShop3);
        if (EndFuelScreen != null)
        {
            EndFuelScreen.SetActive(false);
        }
    }

    public static void Close()
    {
        // Expects the popup to exist already, created by Awake or Show.
        EndFuelScreen.SetActive(false);
        if (EndFuelClosed != null)
            EndFuelClosed();
        SoundManager.Play("click");

        Analytics.LogEvent("end_fuel_close");
    }
}
