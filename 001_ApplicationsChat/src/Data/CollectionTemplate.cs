/*
 * Pairs a template key with a resource identifier built from that key.
 */
using QUASADEX.Commands;


namespace Applications.Chat.Data
{
    // descriptor for a collection template

    public class CollectionTemplate
    {
        public string TemplateKey;
        public string TemplateRID;

        public CollectionTemplate() { }

        public CollectionTemplate(string key)
        {
            TemplateKey = key;
            // For key "meeting", TemplateRID becomes "{CHAT.R.CollectionTemplate.meeting}"; a null
            // key leaves that segment empty.
            TemplateRID = "{CHAT.R.CollectionTemplate." + key + "}";
        }
    }
}
