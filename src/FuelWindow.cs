/*
 * Button handlers that forward the fuel popup's clicks to EndFuelWindow.
 */
using UnityEngine;

public class FuelWindow : MonoBehaviour {

    public void CloseFuel()
    {
        EndFuelWindow.Close();
    }

    public void OpenShop()
    {
        EndFuelWindow.OpenShop();
    }
}
