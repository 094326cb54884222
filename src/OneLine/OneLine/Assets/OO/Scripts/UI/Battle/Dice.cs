/*
 * Stores a die's point list and turns the model so the chosen face shows.
 */
using System.Collections.Generic;
using UnityEngine;

// 骰子模型: 各面點數與朝上的面
public class Dice : MonoBehaviour
{
    // 各面朝上時的角度
    private static readonly Vector3[] m_FaceAngles =
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(90f, 0f, 0f),
        new Vector3(0f, 0f, -90f),
        new Vector3(0f, 0f, 90f),
        new Vector3(-90f, 0f, 0f),
        new Vector3(180f, 0f, 0f),
    };

    public List<int> m_Points = new List<int>();
    public int m_Face;

    public void Setup(List<int> points, int face)
    {
        m_Points = points;
        ShowFace(face);
    }

    public void ShowFace(int face)
    {
        m_Face = face;
        // face indexes the six angles, so only 0 to 5 are valid; any other number throws.
        transform.localRotation = Quaternion.Euler(m_FaceAngles[face]);
    }
}
