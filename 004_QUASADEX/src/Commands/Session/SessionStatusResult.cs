/*
 * Describes a session's status as a serializable header of identifiers, client and server
 * references, timing, state and addresses, extended by a result type that adds process, host,
 * account and runtime details. Context numbers are explicit and don't follow declaration order;
 * for example, Kind is 5 but is declared second. A new field therefore needs an unused number
 * rather than the next position.
 */
using System;

using QUASADEX.Attributes;
using QUASADEX.Interfaces;

namespace QUASADEX.Commands.Session
{
   public abstract class SessionStatusResultHeader
   {
      [SerializationSyntax(1)]
      public BinaryIdentifier TargetID;

      [SerializationSyntax(5)]
      public object Kind;

      [SerializationSyntax(2)]
      public BinaryIdentifier NetworkID;

      [SerializationSyntax(3)]
      public IIdentityReference Client;

      [SerializationSyntax(4)]
      public IIdentityReference Server;

      /// <summary>
      /// StartTime, NetworkKind, Version, Duration, URI and ServiceIdentifier carry the hidden-cell
      /// marker, while the other header fields don't.
      /// </summary>
      [SerializationSyntax(6)]
      [HtmlHiddenCell]
      public DateTime StartTime;

      [SerializationSyntax(7)]
      public ObjectState State;

      [SerializationSyntax(8)]
      [HtmlHiddenCell]
      public object NetworkKind;

      [SerializationSyntax(9)]
      [HtmlHiddenCell]
      public string Version;

      [SerializationSyntax(10)]
      public object ClientAddress;

      [SerializationSyntax(11)]
      [HtmlHiddenCell]
      public string Duration;

      [SerializationSyntax(12)]
      [HtmlHiddenCell]
      public string URI;

      [SerializationSyntax(13)]
      [HtmlHiddenCell]
      public string ServiceIdentifier;

      [SerializationSyntax(14)]
      public object ServerAddress;
   }

   /// <summary>
   /// Binds the named session-status HTML converter. Its own fields take numbers 21 to 40, with 28
   /// and 34 unused, above the header's 1 to 14.
   /// </summary>
   [SerializationSyntax(SyntaxIdentifier.SessionStatusResult)]
   [HtmlConverter("SessionStatusToHtmlConverter")]
   public class SessionStatusResult : SessionStatusResultHeader
   {
      [SerializationSyntax(21)]
      public string MainExecutable;

      [SerializationSyntax(22)]
      public string ProcessIdentifier;

      [SerializationSyntax(23)]
      public string MachineName;

      [SerializationSyntax(24)]
      public string HostDirectory;

      [SerializationSyntax(25)]
      public string AuthenticationMethod;

      [SerializationSyntax(26)]
      public BinaryIdentifier Authentication;

      [SerializationSyntax(27)]
      public BinaryIdentifier Channel;

      [SerializationSyntax(29)]
      public string AssetKey;

      [SerializationSyntax(30)]
      public string FrameworkVersion;

      [SerializationSyntax(31)]
      public string OSVersion;

      [SerializationSyntax(32)]
      public object TargetStack;

      [SerializationSyntax(33)]
      public BinaryIdentifier ParentTargetID;

      [SerializationSyntax(35)]
      public string[] RoleNames;

      [SerializationSyntax(36)]
      public string AccountName;

      [SerializationSyntax(37)]
      public int Bitness;

      [SerializationSyntax(38)]
      public string HomeDomain;

      [SerializationSyntax(39)]
      public string DefaultStorage;

      [SerializationSyntax(40)]
      public double SessionTTL;
   }
}
