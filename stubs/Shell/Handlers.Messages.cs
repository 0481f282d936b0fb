// Stands in for the app's message and conversation requests (message-send,
// message-view, message-listing, chat-item, collection-status, validate and mount of a
// conversation, and the reads of messages, conversations and chat items). A message is read and
// listed by its sender and its recipients; a conversation mounted from a message by its
// participants, who post chat items into it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using Applications.Chat.Data;
using DORLERIA.Publications.Data;
using QUASADEX.Commands.Database.Results;

namespace DORLERIA.Shell
{
    public static partial class Handlers
    {
        const string MessagesPath = "/@/messages/";
        const string ConversationsPath = "/@/conversations/";
        /// <summary>Chat items a conversation read returns at most; older ones come on scrolling.</summary>
        const int ConversationPage = 5;
        const int MessagePage = 20;

        static string SignedIn(Session s) => s.ActiveUPN ?? throw new ShellRefusal("E5110-01: nobody is signed in.");

        static string Time(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss");

        static bool Participates(MessageHeader m, string upn) =>
            m.Sender == upn || m.AccessControl?.Entries?.Any(e => e.UserName == upn) == true;

        static bool Participates(Conversation c, string upn) =>
            c.Status.ACL?.Entries?.Any(e => e.UserName == upn) == true;

        static MessageHeader Message(Session s, string pid, string path)
        {
            var upn = SignedIn(s);
            var m = pid != null ? s.Store.Messages.GetValueOrDefault(pid)
                : s.Store.Messages.Values.FirstOrDefault(x => x.WorkspaceURI == path?.TrimEnd('/'));
            return m != null && Participates(m, upn) ? m
                : throw new ShellRefusal($"E5110-04: message \"{pid ?? path}\" was not found.");
        }

        static Conversation ConversationAt(Session s, string path) =>
            path != null && s.Store.Conversations.TryGetValue(path.TrimEnd('/'), out var c) ? c : null;

        static Conversation Joined(Session s, Conversation c) => c == null || Participates(c, SignedIn(s)) ? c
            : throw new ShellRefusal($"E5110-07: you are not a participant of conversation \"{c.Status.CollectionURI}\".");

        static ChatPathSegmentList PathOf(string path)
        {
            var segments = new List<ChatPathSegment> { new ChatPathSegment { Name = "workspace", URI = "/" } };
            var uri = "";
            foreach (var name in path.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries))
                segments.Add(new ChatPathSegment { Name = name, URI = uri += "/" + name });
            return new ChatPathSegmentList { Segments = segments };
        }

        static List<object> Actions(string list) => new List<object> { new ActionCommandIDList { SList = list } };

        /// <summary>
        /// The text and attachments of a message or chat item; uploaded files (or attachments sent
        /// as text) are copied under its base URI.
        /// </summary>
        static Posting Post(Session s, ChatWriteCommand c, string path, string baseuri, string author)
        {
            var p = s.Store.Postings[path] = new Posting
            {
                Author = author, DisplayName = c.DisplayName, Content = c.Content, Keywords = c.Keywords, CommentOnURI = c.CommentOnURI,
                Time = new DateTime(s.Store.NextTick(), DateTimeKind.Utc), BaseURI = baseuri,
            };
            foreach (var a in c.Attachments ?? new List<object>())
            {
                var (name, item) = a switch
                {
                    FileUploadResult f => (f.DisplayName, s.Store.Items.GetValueOrDefault(Store.Normalize(new Uri(new Uri("http://shell/"), f.WorkspaceURI ?? "").AbsolutePath))),
                    MessageAttachment m => (m.FileName, new Item { ContentType = "text/plain", Content = Encoding.UTF8.GetBytes(m.Content ?? ""), Owner = author }),
                    _ => (null, null),
                };
                if (item == null)
                    throw new ShellRefusal($"E5110-05: attachment \"{name ?? a?.GetType().Name}\" was not found.");
                s.Store.Items[baseuri + name] = item;
                p.Attachments.Add(name);
            }
            return p;
        }

        #region messages

        [Request("message-send")]
        static object MessageSend(ChatWriteCommand c, Session s)
        {
            var sender = SignedIn(s);
            var recipients = c.AccessControl?.Entries?.Where(e => e.Permission == "recipient").Select(e => e.UserName).Distinct().ToList() ?? new List<string>();
            if (string.IsNullOrWhiteSpace(c.DisplayName) || recipients.Count == 0)
                throw new ShellRefusal("E5110-02: a message needs a subject and at least one recipient.");
            if (recipients.FirstOrDefault(r => !s.Store.Identities.ContainsKey(r)) is string unknown)
                throw new ShellRefusal($"E5110-03: recipient \"{unknown}\" is not known.");
            var id = Convert.ToHexString(RandomNumberGenerator.GetBytes(6)).ToLowerInvariant();
            var path = MessagesPath + id;
            string Reference(string relation) => c.References?.FirstOrDefault(r => r.Relation == relation)?.PublicationIdentifier;
            var posting = Post(s, c, path + "/content", path + "/", sender);
            var m = s.Store.Messages["msg:" + id] = new MessageHeader
            {
                Sender = sender, Author = sender, Kind = "Message", Actions = Actions("ItemView,MessageReply,MessageForward" + (c.MessageIntent == "CoinTransfer" ? ",AccountReceive" : "")), DisplayName = c.DisplayName, Keywords = c.Keywords,
                PublicationIdentifier = "msg:" + id, WorkspaceURI = path, MainContentURI = "content",
                PublicationTime = Time(posting.Time), MessageIntent = c.MessageIntent,
                AccessControl = new AccessControlCollection { Entries = recipients.Select(r => new AccessControlEntry(r, "recipient")).ToList() },
                ConversationRoot = Reference("ConversationRoot") ?? "msg:" + id,
                InResponseTo = Reference("InResponseTo"), ForwardedFrom = Reference("ForwardedFrom"),
            };
            foreach (var x in s.Store.Conversations.Values.Where(x => x.Status.CollectionURI.StartsWith("chat:conversation/" + m.ConversationRoot + "/")))
                x.Status.ACL.WithParticipants("participant", recipients.Prepend(sender).Where(r => !Participates(x, r)));
            s.Store.Change(path);
            return new ChatWriteResult { PublicationIdentifier = m.PublicationIdentifier, Destination = path };
        }

        static List<PublicationReference> References(MessageHeader m)
        {
            var references = new List<PublicationReference> { new PublicationReference(m.ConversationRoot, "ConversationRoot") };
            if (m.InResponseTo != null)
                references.Add(new PublicationReference(m.InResponseTo, "InResponseTo"));
            if (m.ForwardedFrom != null)
                references.Add(new PublicationReference(m.ForwardedFrom, "ForwardedFrom"));
            return references;
        }

        [Request("message-view")]
        static object MessageView(ChatReadCommand c, Session s)
        {
            var m = Message(s, c.PublicationIdentifier, c.LogicalPath);
            return new ChatReadResult
            {
                BaseItem = new ChatItemData { DisplayName = m.DisplayName, MainContentURI = m.MainContentURI, Author = m.Sender, ChangeTimeRT = m.PublicationTime },
                BaseURI = m.WorkspaceURI,
                PublicationIdentifier = m.PublicationIdentifier,
                PublicationAuthor = m.Sender,
                MessageIntent = m.MessageIntent,
                ManifestKind = "Message",
                Participants = new List<ContactReferenceCollection>
                {
                    new ContactReferenceCollection { Role = "Sender", Members = new List<ContactReference> { new ContactReference(m.Sender) } },
                    new ContactReferenceCollection { Role = "Recipients", Members = m.AccessControl.Entries.Select(e => new ContactReference(e.UserName)).ToList() },
                },
                References = References(m),
            };
        }

        /// <summary>
        /// The messages the signed-in identity sent or received, newest first unless a column is
        /// sorted, filtered by ConversationRoot, one page.
        /// </summary>
        [Request("message-listing")]
        static object MessageListing(ChatReadCommand c, Session s)
        {
            var upn = SignedIn(s);
            var p = c.Pagination ?? new QUASADEX.Commands.Database.Parameters.RecordSetPaginationParameters { SortDescending = true };
            var messages = s.Store.Messages.Values.Where(m => Participates(m, upn));
            foreach (var f in c.Filtering?.Filters ?? new())
                messages = messages.Where(m => f.Condition == typeof(MessageHeader).GetField(f.Property)?.GetValue(m) as string);
            var key = typeof(MessageHeader).GetField(p.SortingKey ?? nameof(MessageHeader.PublicationTime)) ?? typeof(MessageHeader).GetField(nameof(MessageHeader.PublicationTime));
            var sorted = messages.OrderBy(m => key.GetValue(m)?.ToString(), StringComparer.Ordinal).ToList();
            if (p.SortingKey == null || p.SortDescending)
                sorted.Reverse();
            var top = p.Top > 0 ? p.Top : MessagePage;
            return new object[]
            {
                new MessageCollection { Messages = sorted.Skip(p.Skip).Take(top).ToList(), TotalCount = sorted.Count },
                new RecordSetPaginationResult { Skip = p.Skip, Top = top, Total = sorted.Count, IsFiltered = c.Filtering?.Filters?.Count > 0 },
            };
        }

        #endregion
        #region conversations

        /// <summary>
        /// The conversation about a message (its conversation root, with the discriminator): its
        /// participants are the senders and recipients of the messages of that root, those sent
        /// later included; it exists once asked for, and is mounted for those who mounted it.
        /// </summary>
        static object ConversationStatus(ChatReadCommand c, Session s)
        {
            var upn = SignedIn(s);
            var conversation = ConversationAt(s, c.LogicalPath);
            if (conversation == null)
            {
                var m = s.Store.Messages.Values.FirstOrDefault(x => x.WorkspaceURI == c.LogicalPath?.TrimEnd('/'));
                if (m == null)
                    return null;
                if (!Participates(m, upn))
                    throw new ShellRefusal($"E5110-04: message \"{c.LogicalPath}\" was not found.");
                var uri = "chat:conversation/" + m.ConversationRoot + "/" + (c.Discriminator ?? ".");
                var path = ConversationsPath + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(uri)), 0, 6).ToLowerInvariant();
                if (!s.Store.Conversations.TryGetValue(path, out conversation))
                    s.Store.Conversations[path] = conversation = new Conversation
                    {
                        Author = upn,
                        Status = new CollectionStatus
                        {
                            CollectionURI = uri, MountPath = path, Discriminator = c.Discriminator ?? ".", DisplayName = m.DisplayName,
                            Kind = "ChatConversation", ManifestKind = "ChatConversation",
                            ACL = new AccessControlCollection().WithParticipants("participant", s.Store.Messages.Values.Where(x => x.ConversationRoot == m.ConversationRoot)
                                .SelectMany(x => x.AccessControl.Entries.Select(e => e.UserName).Prepend(x.Sender)).Distinct()),
                        },
                    };
            }
            return StatusOf(s, conversation);
        }

        /// <summary>The conversation's status as the signed-in participant has it (null for no conversation).</summary>
        static CollectionStatus StatusOf(Session s, Conversation conversation)
        {
            if (Joined(s, conversation) == null)
                return null;
            conversation.Status.IsMounted = conversation.MountedBy.Contains(SignedIn(s));
            conversation.Status.State = conversation.Status.IsMounted ? CollectionMountState.mounted : CollectionMountState.available;
            return conversation.Status;
        }

        static Conversation ConversationOf(Session s, string uri) => s.Store.Conversations.Values.FirstOrDefault(x => x.Status.CollectionURI == uri);

        /// <summary>
        /// Validate and mount of a "ChatConversation": the conversation asked for by collection-status,
        /// at its mount path (null for any other collection); mounting opens it for the participant.
        /// </summary>
        static object CreateConversation(ChatCreateCommand c, Session s, bool mount)
        {
            var conversation = ConversationAt(s, c.LogicalPath) ?? ConversationOf(s, c.CollectionURI);
            if (c.CollectionTemplate != "ChatConversation" || conversation?.Status.CollectionURI != c.CollectionURI)
                return null;
            var upn = SignedIn(s);
            Joined(s, conversation);
            if (mount)
            {
                conversation.MountedBy.Add(upn);
                s.Store.Change(conversation.Status.MountPath);
            }
            return new ChatCreateResult
            {
                Action = c.Action, Author = conversation.Author, CollectionTemplate = c.CollectionTemplate, CollectionURI = c.CollectionURI,
                DisplayName = conversation.Status.DisplayName, LogicalName = c.Discriminator, PresentationPath = conversation.Status.MountPath,
                Disposition = mount ? CollectionDisposition.Mounted : CollectionDisposition.ParametersValidated,
                AccessControl = conversation.Status.ACL,
            };
        }

        [Request("chat-item")]
        static object ChatItem(ChatWriteCommand c, Session s)
        {
            var conversation = Joined(s, ConversationAt(s, c.LogicalPath));
            if (conversation == null)
                return null;
            var upn = SignedIn(s);
            if (string.IsNullOrWhiteSpace(c.Content))
                throw new ShellRefusal("E5110-06: a chat item needs content.");
            var name = "item-" + Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant();
            var path = conversation.Status.MountPath + "/" + name;
            Post(s, c, path, path + "/", upn);
            s.Store.Change(path);
            return new ChatWriteResult { Destination = path, NameGenerated = name };
        }

        /// <summary>
        /// A chat item's tick as text of fixed width, so that texts compare like the times.
        /// </summary>
        static string Tick(Posting p) => p.Time.Ticks.ToString("D19");

        /// <summary>
        /// Reads without ResultRequested: a conversation's chat items (by ChangeTimeTick, after or
        /// before a tick, one page), or a message's or chat item's text as HTML, or its header
        /// and attachments.
        /// </summary>
        [Page]
        static object ReadPosting(ChatReadCommand c, Session s)
        {
            if (c.ResultRequested != null)
                return null;
            var path = c.LogicalPath?.TrimEnd('/');
            var conversation = Joined(s, ConversationAt(s, path));
            if (conversation != null)
            {
                var items = s.Store.Postings.Where(x => x.Key.StartsWith(path + "/") && x.Key.IndexOf('/', path.Length + 1) < 0)
                    .Select(x => new ChatItemData { Name = x.Key.Substring(path.Length + 1), Template = "directory", Author = x.Value.Author, ChangeTimeTick = Tick(x.Value), ChangeTimeRT = Time(x.Value.Time) });
                foreach (var f in c.Filtering?.Filters ?? new())
                    if (!string.IsNullOrEmpty(f.Condition))
                        items = f.Property switch
                        {
                            "ChangeTimeAfter" => items.Where(i => string.CompareOrdinal(i.ChangeTimeTick, f.Condition) > 0),
                            "ChangeTimeBefore" => items.Where(i => string.CompareOrdinal(i.ChangeTimeTick, f.Condition) < 0),
                            _ => items,
                        };
                var sorted = items.OrderBy(i => i.ChangeTimeTick, StringComparer.Ordinal).ToList();
                if (c.Pagination?.SortDescending == true)
                    sorted.Reverse();
                var top = c.Pagination?.Top > 0 ? c.Pagination.Top : ConversationPage;
                var skip = c.Pagination?.Skip ?? 0;
                return new ChatReadResult
                {
                    BaseItem = new ChatItemData { DisplayName = conversation.Status.DisplayName },
                    BaseURI = path + "/",
                    Items = sorted.Skip(skip).Take(top).ToList(),
                    Pagination = new RecordSetPaginationResult { Skip = skip, Top = top, Total = sorted.Count },
                };
            }
            if (path == null || !s.Store.Postings.TryGetValue(path, out var posting))
                return null;
            var upn = SignedIn(s);
            var owner = s.Store.Messages.Values.FirstOrDefault(m => path.StartsWith(m.WorkspaceURI + "/"));
            var holder = ConversationAt(s, path.Substring(0, path.LastIndexOf('/')));
            if (owner != null ? !Participates(owner, upn) : holder == null || !Participates(holder, upn))
                throw new ShellRefusal($"E5110-04: \"{path}\" was not found.");
            if (c.Format == "HTML")
                return posting.Content ?? "";
            return new ChatReadResult
            {
                BaseItem = new ChatItemData { DisplayName = posting.DisplayName, Author = posting.Author, ChangeTimeRT = Time(posting.Time), ChangeTimeTick = Tick(posting) },
                BaseURI = posting.BaseURI,
                References = posting.Attachments.Select(a => new PublicationReference(a, "Attachment")).ToList(),
            };
        }

        #endregion
        #region items

        /// <summary>
        /// The item view of a message (viewer "message": reply, forward, open or mount its conversation)
        /// and of a conversation (viewer "conversation": post a chat item).
        /// </summary>
        [Page]
        static object MessageItem(ChatReadCommand c, Session s)
        {
            if (c.ResultRequested != "item-only")
                return null;
            var path = c.LogicalPath?.TrimEnd('/');
            var conversation = Joined(s, ConversationAt(s, path));
            if (conversation != null)
            {
                return new ChatReadResult
                {
                    BaseItem = new ChatItemData { DisplayName = conversation.Status.DisplayName, RenderingTemplates = new List<string> { "conversation" }, Actions = Actions("PostingCreate") },
                    BaseURI = path + "/", Path = PathOf(path), ManifestKind = "ChatConversation", PublicationAuthor = conversation.Author,
                    CollectionURI = conversation.Status.CollectionURI, CollectionTemplate = "ChatConversation",
                };
            }
            if (path == null || !s.Store.Messages.Values.Any(x => x.WorkspaceURI == path))
                return null;
            var m = Message(s, null, path);
            var about = (CollectionStatus)ConversationStatus(new ChatReadCommand { LogicalPath = path }, s);
            return new ChatReadResult
            {
                BaseItem = new ChatItemData { DisplayName = m.DisplayName, RenderingTemplates = new List<string> { "message" }, Actions = Actions("MessageReply,MessageForward,ConversationOpen,CollectionMount,MessageListing"), Author = m.Sender, MainContentURI = m.MainContentURI },
                BaseURI = m.WorkspaceURI, Path = PathOf(path), ManifestKind = "Message", PublicationIdentifier = m.PublicationIdentifier, PublicationAuthor = m.Sender,
                CollectionURI = about.CollectionURI, CollectionTemplate = about.Kind,
                References = References(m),
            };
        }

        #endregion
    }
}
