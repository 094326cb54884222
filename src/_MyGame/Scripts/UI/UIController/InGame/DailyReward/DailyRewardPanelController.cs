/*
 * A component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class DailyRewardPanelController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
