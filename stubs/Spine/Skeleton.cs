// Stand-in for the Spine runtime's Skeleton: facing and the attachment shown in each slot.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public bool flipX;
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public bool FlipX
        {
            get { return flipX; }
            set { flipX = value; }
        }

        // A null attachment name empties the slot.
        public void SetAttachment(string slotName, string attachmentName)
        {
            if (attachmentName == null)
            {
                attachments.Remove(slotName);
            }
            else
            {
                attachments[slotName] = attachmentName;
            }
        }

        // The attachment name in a slot, or null when it is empty.
        public string GetAttachment(string slotName)
        {
            string name;
            return attachments.TryGetValue(slotName, out name) ? name : null;
        }
    }
}
