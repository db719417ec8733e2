/*
 * Image control whose Value setter stores a texture and also applies it to the renderer's
 * material.
 */
using UnityEngine;

public class UIImage : UIControl
{
    public Texture Value
    {
        get
        {
            return m_value as Texture;
        }
        set
        {
            m_value = value;
            renderer.material.mainTexture = value;
        }
    }
}
