/*
 * Keeps one lazily created instance that hands out a shared grey material, built from the
 * Custom/UIGray shader on the first request and reused after that.
 */
using UnityEngine;

namespace DRABELIA
{
    public class UECacheTool
    {
        private static UECacheTool m_tSingleton;
        public static UECacheTool Instance()
        {
            if (m_tSingleton == null)
            {
                m_tSingleton = new UECacheTool();
            }
            return m_tSingleton;
        }



        private Material _imageGreyMaterial;
        public Material getGreyMaterial()
        {
            if (_imageGreyMaterial == null)
            {

                // If the shader is missing, null is returned and nothing is cached, so the lookup
                // runs again on the next call.
                var shader = Shader.Find("Custom/UIGray");
                if (shader == null)
                    return null;

                if (_imageGreyMaterial == null)
                {
                    _imageGreyMaterial = new Material(shader);
                }
            }
            return _imageGreyMaterial;
        }

    }
}
