/*
 * A button control, built from a template as a div with a tooltip and a click handler, that shows
 * its Header either as an icon or as text. When the data context changes, Header and IsIcon are
 * derived from an ActionCommandDescriptor. IsIcon and IsEnabled decide which CSS classes the
 * container element carries. A click resolves a command type name, creates an instance of that
 * type and sends it as a command.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using QUASADEX.Commands.Workspace;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{   
   /// <summary>
   /// ActionCommandButton
   /// </summary>

   [ControlTemplate(@"
      <div name='container' class='ActionCommandButton' title='{Description}' onclick='OnClick'>
         <HtmlContentControl Content='{binding element=this,path=Header}' />
      </div>
   ")]   
   partial class ActionCommandButton : LayoutControl
   {  
      [NotifyProperty]
      public partial string Header          { get; set; }
      [NotifyProperty]
      public partial bool   IsIcon          { get; set; }
      [NotifyProperty]
      public partial string ActionTypeName  { get; set; }
      
      public ActionCommandButton()
      {
         /*** Do not touch: source line injected ***/ this.__init();
      }

      /// <summary>
      /// Classes are applied again once rendering completes, since ApplyClassName does nothing
      /// while the container element cannot be found.
      /// </summary>
      protected override void RenderComplete()
      {
         base.RenderComplete();
         this.ApplyClassName();
      }

      protected override void OnPropertyChanged( string name )
      {
         base.OnPropertyChanged(name);

         if ( name == "DataContext" )
         {
            this.OnDataContextChanged();
         }
         else if ( name == "IsIcon" )
         {
            this.ApplyClassName();
         }
         else if ( name == "IsEnabled" )
         {  
            this.Trace("IsEnabled := " + this.IsEnabled.ToString());
            this.ApplyClassName();
         }
         else if ( name == "Header" )
         {  
            this.Trace("Header := " + this.Header);
         }
      }

      /// <summary>
      /// Each pair of classes is toggled in opposite directions, so the container carries exactly
      /// one of icon or text and one of enabled or disabled.
      /// </summary>
      private void ApplyClassName()
      {
         var container = this.TryGetElement("container") as HTMLElement;

         if ( container != null )
         {
            container.ToggleClassName("ActionButtonIcon", this.IsIcon);
            container.ToggleClassName("ActionButtonText", !this.IsIcon);
            container.ToggleClassName("ActionButtonEnabled", this.IsEnabled);
            container.ToggleClassName("ActionButtonDisabled", ! this.IsEnabled );
         }
      }

      /// <summary>
      /// An icon wins over a header, so a descriptor that has both shows the icon. Without a
      /// descriptor, an existing Header is kept and only a null one becomes "?". In every case
      /// other than an icon, IsIcon ends up false, and it is only assigned when it differs from the
      /// computed value.
      /// </summary>
      private void OnDataContextChanged()
      {
         var fIsIcon = false;

         this.Trace("@OnDataContextChanged [" + this.DataContext + "] ...");

         var descriptor = this.DataContext as ActionCommandDescriptor;

         if ( descriptor != null )
         {
            if ( descriptor.Icon != null )
            {
               this.Header = descriptor.Icon;
               fIsIcon = true;
            }
            else
            {
               this.Header = descriptor.Header != null ? descriptor.Header.ToString() : "";
            }
         }
         else if ( this.Header == null )
         {
            this.Header = "?";
         }

         if ( fIsIcon != this.IsIcon )
         {
            this.IsIcon = fIsIcon;
         }
      }

      protected void OnClick( MouseEvent e )
      {
         Type type;
         String typename = null;

         // The click is consumed here, so it neither bubbles to enclosing elements nor triggers
         // default browser behavior.
         e.preventDefault();
         e.stopPropagation();

         // A non-empty ActionTypeName takes precedence over the descriptor's Text.
         if ( ! Utility.IsEmptyString(this.ActionTypeName ) )
         {
            typename = this.ActionTypeName;
         }
         else
         {         
            var descriptor = this.DataContext as ActionCommandDescriptor;

            if ( descriptor != null && descriptor.Text != null )
            {
               this.Trace("M4345-10: [ActionCommandDescriptor]:\n" + Utility.ToJSON(this.DataContext) );

               typename = descriptor.Text;
            }
            else
            {
               this.Warning("W4345-09: action command-text not specified." );
            }
         }

         if ( typename != null )
         {
            // For example, "action:OpenWorkspace" becomes "OpenWorkspace"; 7 is the length of
            // "action:".
            if ( typename.StartsWith("action:") )
            {
               typename = typename.Substring(7);
            }

            // Utility.FindType returns null for a name it cannot resolve, which leads to the "type
            // not found" warning rather than an exception.
            type = Utility.FindType( typename );

            if ( null != type )
            {
               // Activator.CreateInstance(Type) needs a public parameterless constructor on the
               // resolved type.
               this.SendCommand( Activator.CreateInstance( type ), null );
            }
            else
            {
               this.Warning("W4345-09: command [" + typename + "] type not found." );
            }
         }
         else
         {
            this.Warning("W4350-14: command type not specified.");
         }
      }
   }
}
