// Stands in for the workspace's messages and conversations: the text of each message and chat
// item with its attachments, and the conversations mounted from messages.
using System;
using System.Collections.Generic;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    /// <summary>
    /// The content of a message or of a chat item: HTML written by its author, and the names of its
    /// attachments, which are items under its path.
    /// </summary>
    public class Posting
    {
        public string Author;
        public string DisplayName;
        public string Content;
        public string Keywords;
        public string CommentOnURI;
        public DateTime Time;
        /// <summary>Where its attachments are, and what its links are relative to.</summary>
        public string BaseURI;
        public readonly List<string> Attachments = new List<string>();
    }

    /// <summary>
    /// A conversation: its collection status (URI, mount path, participants) and who mounted it.
    /// </summary>
    public class Conversation
    {
        public CollectionStatus Status;
        public string Author;
        public readonly HashSet<string> MountedBy = new HashSet<string>();
    }

    public partial class Store
    {
        [WorkspaceActions("root")]
        public const string MessageRootActions = "MessageSend;MessageListing";

        /// <summary>Message texts and chat items by path, conversations by mount path.</summary>
        public readonly Dictionary<string, Posting> Postings = new Dictionary<string, Posting>();
        public readonly Dictionary<string, Conversation> Conversations = new Dictionary<string, Conversation>();
        public long LastTick;

        /// <summary>The time now in ticks, later than any given before, so postings keep their order.</summary>
        public long NextTick() => LastTick = Math.Max(DateTime.UtcNow.Ticks, LastTick + 1);
    }
}
