/*
 * Serializable list, filled in the editor, that pairs each system language with a font.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;

public class FontCollection : MonoBehaviour
{
    [Serializable]
    public class FontRef
    {
        public SystemLanguage m_Lang;
        public Font font;
    }
    public List<FontRef> fontRefAry = new List<FontRef>();
}
