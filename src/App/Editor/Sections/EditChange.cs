using System.Collections.Generic;

namespace App.Editor.Sections
{
    /// <summary>
    /// Collects what one edit of the document did to its anchors: the anchors it deleted.
    /// </summary>
    internal struct EditChange
    {
        private List<TextAnchor> deleted;

        public void AddDeleted(TextAnchor anchor)
        {
            if (deleted == null)
            {
                deleted = new List<TextAnchor>();
            }

            deleted.Add(anchor);
        }

    }
}
