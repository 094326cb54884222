/*
 * Places this object at the view-space x and y of _target as seen by _camera, keeping its own z.
 * RefreshPos ignores its argument and uses the transforms cached in Start.
 */
using UnityEngine;

public class ProjectPosFrom3D : MonoBehaviour {

    [SerializeField]
    private GameObject _target;

    [SerializeField]
    private Camera _camera;

    private Transform _transform;

    private Transform _targetTransform;

	void Start () {
        _transform = this.transform;
        _targetTransform = _target.transform;
    }

    public void RefreshPos(Vector2 pos)
    {
        Vector3 vec = _camera.worldToCameraMatrix.MultiplyPoint(_targetTransform.position);
        _transform.position = new Vector3(vec.x, vec.y, _transform.position.z);
    }
}
