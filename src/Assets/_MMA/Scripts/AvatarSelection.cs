/*
 * Wraps an avatar's texture and collider so both can be switched on or off together.
 */
using UnityEngine;

public class AvatarSelection : MonoBehaviour 
{
    [SerializeField]
    protected UITexture _texture;
    [SerializeField]
    protected Collider _collider;
    public AvatarSelection()
    { 
    }

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Enable(bool activate)
    {
        _texture.enabled = activate;
        _collider.enabled = activate;
    }

    public UITexture GetTexture()
    {
        return _texture;
    }

    /// <summary>
    /// Replaces the referenced UITexture component; the one previously referenced is left
    /// unchanged.
    /// </summary>
    public void SetTexture( UITexture tex)
    {
        _texture = tex;
    }
}
