/*
 * Base for UI panels: Unity's Awake, Start and Update forward to overridable hooks, and a panel
 * counts as open when its GameObject is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Panel : MonoBehaviour, IPointerDownHandler
{
    protected virtual void OnAwake()
    {

    }

    protected virtual void OnStart()
    {

    }

    protected virtual void OnUpdate()
    {

    }

    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    public virtual bool IsOpened()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// OnOpen runs before activation while still inactive; Close deactivates first, then calls
    /// OnClose. Each acts only on a real state change.
    /// </summary>
    public virtual void Open()
    {
        if (!IsOpened())
        {
            OnOpen();
            this.gameObject.SetActive(true);
        }
    }

    public virtual void Close()
    {
        if (IsOpened())
        {
            this.gameObject.SetActive(false);
            OnClose();
        }
    }

    protected virtual void OnOpen()
    {

    }

    protected virtual void OnClose()
    {

    }
	
	public virtual void OnPointerDown(PointerEventData eventData) {}
}
