using System.Collections.Generic;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// One bundle's links: the bundles it depends on and the bundles that reference it.
    /// </summary>
    public class ABRelation
    {
        private string m_abName;
        private List<string> m_dependences = new List<string>();
        private List<string> m_references = new List<string>();

        public ABRelation(string abName)
        {
            m_abName = abName;
        }

        public void AddDependence(string abName)
        {
            if (!m_dependences.Contains(abName))
            {
                m_dependences.Add(abName);
            }
        }

        public void AddReference(string abName)
        {
            if (!m_references.Contains(abName))
            {
                m_references.Add(abName);
            }
        }
    }
}
