using System.Collections.Generic;

namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a single manifest.
    /// </summary>
    public class ManifestResult
    {
        public string URI;                                  // manifest URI
        public string Kind;                                 // manifest Kind
        public string Title;                                // manifest title
        /// <summary>
        /// Content is whatever object deserialization produced; interpret it through ContentType.
        /// </summary>
        public object Content;                              // deserialized content
        public string ContentType;                          // MIME type
        /// <summary>
        /// As an int, Priority is zero when it is not set.
        /// </summary>
        public int Priority;                                // mainfest Priority
        public List<string> RenderingTemplates;            // list of available rendering templates (may be empty)
        /// <summary>
        /// Unlike RenderingTemplates, this list and PublicationOptions must be null-checked before
        /// iterating.
        /// </summary>
        public List<string> Keywords;                      // array of keywords (may be null)
        public List<PublicationTemplate> PublicationOptions;// allowed publication options (may be null)
        public bool CanModify;                              // if true, a revised version of the manifest can be written
        public bool IsOwner;                                // current user is the owner of the Manifest content
    }
}
