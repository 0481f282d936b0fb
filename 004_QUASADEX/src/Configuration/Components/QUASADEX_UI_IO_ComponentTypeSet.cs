using System;

using ConnectorFactory = QUASADEX.UI.IO.ConnectorFactory;
using JsonCall = QUASADEX.UI.IO.JsonCall;
using HtmlCall = QUASADEX.UI.IO.HtmlCall;
using ContentCall = QUASADEX.UI.IO.ContentCall;

namespace QUASADEX.Configuration.Components
{
   /// <summary>
   /// This class is only used to produce a comple list of types available in the component.
   /// </summary>
   class QUASADEX_UI_IO_ComponentTypeSet
   {
      /// <summary>
      /// Listing these types keeps them referenced so the component's type set includes them, e.g.
      /// the types that only the deserializer or type loader reaches.
      /// </summary>
      static readonly Type[] _types =
      {
         // QUASADEX storage command API+Common:
         typeof(QUASADEX.Commands.CommandRequest),
         typeof(QUASADEX.Commands.CommandResult),
         typeof(QUASADEX.Commands.Errors.ErrorInfo),
         typeof(QUASADEX.Commands.Errors.ExceptionErrorInfo),
         typeof(QUASADEX.Commands.RecordSource<>),

         // QUASADEX.UI.IO API:
         typeof(ConnectorFactory),
         typeof(JsonCall),
         typeof(HtmlCall),
         typeof(ContentCall),

         // identifier required for session call:
         typeof(QUASADEX.Commands.JsonBinaryIdentifier),
         typeof(QUASADEX.Commands.Session.SessionStatusResult),

         // HTML support:
         typeof(QUASADEX.Attributes.HTML.HtmlRenderingAttribute),
         typeof(QUASADEX.Attributes.HTML.HtmlCellLinkAttribute),

         // Type-Loader Default-Behaviour:
         typeof(QUASADEX.UI.DefaultConnectorFactory),
         typeof(QUASADEX.Interfaces.IRecordSource),
         typeof(QUASADEX.Interfaces.IRecordDisposition),
      };
   }
}
