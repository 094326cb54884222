/*
 * Each LateUpdate adjusts the assigned camera's field of view from the screen's shape, measured as
 * height per 16 units of width (9 for a 16:9 screen).
 */
using UnityEngine;

public class CamAspectRatio : MonoBehaviour
{
    public enum LocatedStage
    {
        Lobby,
        Battle
    }

    [Header("Runtime Param.")]
    public float screenHeightRatio;

    public float lobbyOriFOV;

    [Header("Editor Ref.")]
    public Camera cameraComponent;

    [Header("Editor Param.")]
    public LocatedStage locatedStage;

    private void Awake()
    {
        lobbyOriFOV = cameraComponent.fieldOfView;
    }

    void LateUpdate()
    {
        switch (locatedStage){
            case LocatedStage.Lobby:

                screenHeightRatio = Screen.height * 16f / Screen.width;
                // Starts from the FOV saved in Awake, so a 2400x1080 screen (ratio 7.2) gives that
                // FOV minus 4.5.
                cameraComponent.fieldOfView = (screenHeightRatio - 9f) * 2.5f + lobbyOriFOV;

                break;

            case LocatedStage.Battle:

                screenHeightRatio = Screen.height * 16f / Screen.width;
                cameraComponent.fieldOfView = cameraComponent.fieldOfView + ((screenHeightRatio - 9f) * 5f);

                break;
        }
    }
}
