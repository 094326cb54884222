/*
 * Creates its own holder GameObject on first Instance access and returns that component
 * afterwards.
 */
using UnityEngine;

public class SelfInitialExample : MonoBehaviour
{
    private static SelfInitialExample mInstance;

    public static SelfInitialExample Instance
    {
        get
        {
            // A destroyed instance converts to false, so it is recreated.
            if (mInstance)
                return mInstance;

            return mInstance = new GameObject("MyClassContainer").AddComponent<SelfInitialExample>();
        }
    }    
}
