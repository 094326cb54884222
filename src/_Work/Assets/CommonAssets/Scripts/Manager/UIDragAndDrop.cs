/*
 * Lets a UI element be dragged under the pointer and dropped onto a DropDetect collider. On
 * pointer down it moves under root and follows the cursor projected through camera. On pointer up
 * it returns to the saved parent and local position, then raycasts at the release point and hands
 * itself to any DropDetect found there. OnPointerDown must run before OnPointerUp so the saved
 * parent and position are set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIDragAndDrop : Selectable, IPointerClickHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject root;

    public Camera camera;

    public string targetPanelName = "none";

    public UnityEvent onDropOnTarget = new UnityEvent();

    public UnityEvent onDrag = new UnityEvent();

    public UnityEvent onPointerUp = new UnityEvent();

    public UnityEvent onPointerDown = new UnityEvent();

    private Vector3 _defaultPos = Vector3.zero;

    private Transform _defaultParent;

    private int _dropItemIdx;

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("BTN CLICK!");
    }

    public void OnDrag(PointerEventData eventData)
    {
        var p = camera.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the current z so only x and y follow the cursor.
        transform.position = new Vector3(p.x, p.y, transform.position.z);

        if (this.onDrag != null)
        {
            this.onDrag.Invoke();
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        // Saved here so OnPointerUp can put the element back where it started.
        _defaultParent = this.transform.parent;
        _defaultPos = this.transform.localPosition;
        transform.SetParent(root.transform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        var p = camera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(p.x, p.y, transform.position.z);
        this.onPointerDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.onPointerUp.Invoke();

        transform.SetParent(null);        
        transform.SetParent(_defaultParent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localPosition = _defaultPos;
        // A zero direction makes the raycast test only the point under the cursor.
        var ray2D = Physics2D.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (ray2D.collider != null)
        {
            DropDetect drop = ray2D.collider.gameObject.GetComponent<DropDetect>();
            if (drop != null)
            {
                drop.OnDrop(this);
            }
        }
    }
}
