/*
 * Creates one material per shader name on first request, caches it, and destroys all cached
 * materials on Dispose.
 */
namespace UnityEngine.PostProcessing
{
    using System;
    using System.Collections.Generic;
    using UnityEngine.Rendering;

    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        /// <summary>
        /// Repeat calls with the same name return the same instance. An unknown shader throws
        /// ArgumentException and adds nothing to the cache.
        /// </summary>
        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps only the text after the last slash, so "Hidden/Bloom" becomes
                // "PostFX - Bloom", and a name without a slash is used whole. DontSave keeps the
                // material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        /// <summary>
        /// Clearing after destroying leaves the factory usable, so a later Get builds fresh
        /// materials.
        /// </summary>
        public void Dispose()
        {
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            m_Materials.Clear();
        }
    }
}
