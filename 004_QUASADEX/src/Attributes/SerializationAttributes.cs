/*
 * Provides an exclusion marker and a repeatable syntax attribute that gives classes, properties
 * and fields a serialization identity. The syntax attribute takes one of three forms: a predefined
 * SyntaxIdentifier, a context number with ID set to Context, or a GUID parsed from a string with
 * ID set to GUID. Only the realm-taking constructor lets Realm differ from "quasadex".
 */
using System;

using Common;

namespace QUASADEX.Attributes
{
   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
   public class SerializationExcludeAttribute : Attribute
   {
   }

   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
   [GeneratorIgnore]
   public class SerializationSyntaxAttribute : Attribute, ISerializationIdentifierAttribute
   {
      public SyntaxIdentifier ID { get; private set; }
      public long Number { get; private set; }
      public Guid Guid { get; private set; }

      public bool IsGuid => ID == SyntaxIdentifier.GUID;
      /// <summary>
      /// True for predefined identifiers such as CommandRequest, and false for context numbers and
      /// GUIDs.
      /// </summary>
      public bool IsTopLevel => ID != SyntaxIdentifier.Context && ID != SyntaxIdentifier.GUID;

      public string Realm { get; }

      /// <summary>
      /// [SerializationSyntax(16)] gives Tag 16, while
      /// [SerializationSyntax(SyntaxIdentifier.CommandRequest)] gives the enum member's own int
      /// value.
      /// </summary>
      public int Tag => ID == SyntaxIdentifier.Context ? (int)Number : (int)ID;

      public SerializationSyntaxAttribute(SyntaxIdentifier id)
      {
         Realm = "quasadex";
         ID = id;
      }

      public SerializationSyntaxAttribute(long number)
      {
         Realm = "quasadex";
         Number = number;
         ID = SyntaxIdentifier.Context;
      }

      public SerializationSyntaxAttribute(long number, string realm)
      {
         Number = number;
         // Realm must be given explicitly here; the other constructors default it to "quasadex".
         Realm = realm ?? throw new ArgumentNullException();
         ID = SyntaxIdentifier.Context;
      }

      public SerializationSyntaxAttribute(string s)
      {
         Realm = "quasadex";
         Guid = new Guid(s);
         ID = SyntaxIdentifier.GUID;
      }

      public override string ToString()
      {
         return $"SerializationSyntax({string.Join(", ", ID, Number, Realm)})";
      }
   }
}
