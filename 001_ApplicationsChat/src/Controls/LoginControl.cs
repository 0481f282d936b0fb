/*
 * Hosts the chat login screen as a set of named templates over a LoginModel data context. Option
 * buttons and the command path pass a template name such as "pfx-create" to the model. Attaching a
 * model subscribes to its StateChanged event. Each state change then defers a focus pass, which
 * focuses the field the new state needs. An Enter key-up from the global notifications asks the
 * model to carry out the current step, and the password is read straight from the input control
 * rather than from a binding.
 */
using System;

namespace Applications.Chat.Controls
{
    using DORSANIA.Attributes;
    using DORSANIA.Commands;
    using DORSANIA.Controls;
    using DORSANIA.Interfaces;
    using DORSANIA.Templates;

    using QUASADEX.UI.Controls.Abstract;
    using static DORSANIA.BindingFactory;


    using CS2JS.JavaScript;
    using CS2JS.JavaScript.HTML;

    using Applications.Chat.Models;
    using Applications.Chat.Commands;

    using sys = System;

    // Each template is keyed by a name, and the "pfx-create" and "pfx-open" keys are the same
    // strings passed to the model's OnSelectOption. Both PFX templates declare an input named
    // "password-input", so ReadPassword and the focus logic find a password field in either one.
    [ControlTemplate( "working", @"
        <section class='.'>
            <p>
                <RotatingDotsControl />
            </p>
        </section>
    " )]

    [ControlTemplate( "options", @"
        <section class='.'>
            <div class='ActionButtonList'>
                <button onclick='OnCreatePfxFile'>
                    Create new PFX File
                </button>
                <button onclick='OnUsePfxFile'>
                    Use PFX File
                </button>
                <button>
                    Use CUBE256 Identity
                </button>
                <button onclick='OnConnectRepository'>
                    Connect Repository
                </button>
            </div>
        </section>
    " )]

    [ControlTemplate( "pfx-open", @"
        <section class='.'>
            <table class='PropertyListingTable' style='width: 100%'>
                <tr>
                    <td class='PropertyListingLabel'>
                        Key Container
                    </td>
                    <td>
                        <ContentPresenter Content='{ContainerSelector}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyListingLabel'>
                        Password
                    </td>
                    <td>
                        <PasswordInputControl name='password-input' Text='{Password}' />
                    </td>
                </tr>
            </table>
            <p>
                {CHAT.R.IdentityKeyFile.Trailer1}
            </p>
        </section>
    " )]

    [ControlTemplate( "pfx-create", @"
        <section class='.'>
            <table class='ListingTable'>
                <tr isvisible='{IsCreating}'>
                    <td class='PropertyListingLabel'>
                        Container File Name
                    </td>
                    <td>
                        <TextInputControl name='containername-input' Text='{ContainerName}' DisableAuto='1' />
                    </td>
                </tr>
                <tr>
                    <td  class='PropertyListingLabel'>
                        Password
                    </td>
                    <td>
                        <PasswordInputControl name='password-input' AutoComplete='off' Text='{Password}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyListingLabel'>
                        Default Repository
                    </td>
                    <td>
                        <ContentPresenter Content='{RepositorySelector}' />
                    </td>
                </tr>
            </table>
            <p>
                {CHAT.R.Login.SecurityDirectory.Label}
            </p>
            <code>
                <ContentPresenter Content='{SessionResult/SecurityDirectory}' />
            </code>
        </section>
    " )]

    [ControlTemplate( "status-result", @"
        <section class='.'>
            <table class='ListingTable' style='width: 100%'>
                <tr>
                    <td>
                        Key Identifier
                    </td>
                    <td>
                        <ContentPresenter Content='{StatusResult/KeyID}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Disposition
                    </td>
                    <td>
                        <ContentPresenter Content='{StatusResult/Disposition}' />
                    </td>
                </tr>
            </table>
        </section>
    " )]

    [ControlTemplate( "failed", @"
        <section class='.'>
            <div class='IndicationFrame'>
                <header>
                    {CHAT.R.Login.ErrorIndication}
                </header>
                <p>
                    <ContentPresenter Content='{Error}' />
                </p>
            </div>
        </section>
    " )]

    partial class LoginControl : InteractiveControl, INotificationReceiver
    {
        public LoginControl()
        {
        }

        // Returns the plain-text password from whichever template currently holds
        // "password-input", or null when no such control is found.
        public string ReadPassword()

        {
            string result = null;

            // The "as" cast also yields null when a control with that name exists but is not a
            // PasswordInputControl.
            var passwordControl = TryGetControl( "password-input" ) as PasswordInputControl;

            if ( passwordControl != null )
            {
                result = passwordControl.GetPasswordPlain();
            }

            return result;
        }

        // Returns true when the command was handled. Only ChatCredentialCreateUICommand is handled
        // here, and only while the data context is a LoginModel; every other case goes to the base
        // implementation.
        protected override bool ExecuteCommand( object command, object parameter )

        {
            bool result = false;

            var model = this.DataContext as LoginModel;

            if ( model != null )
            {
                if ( command is ChatCredentialCreateUICommand )
                {
                    // Produces the same effect as pressing the "Create new PFX File" button.
                    model.OnSelectOption( "pfx-create" );

                    result = true;
                }
            }

            // The base class also gets a command that was recognised while no LoginModel was
            // attached.
            if ( !result )
            {
                result = base.ExecuteCommand( command, parameter );
            }

            return result;
        }

        // The base runs first, so its own handling of the change takes place before the model is
        // hooked up.
        protected override void OnPropertyChanged( string name )

        {
            base.OnPropertyChanged( name );

            if ( name == "DataContext" )
            {
                var model = this.DataContext as LoginModel;

                if ( model != null )
                {
                    // This subscription is what lets ReflectModelStateChange run on state changes.
                    // A data context that is not a LoginModel gets no handler, and focus is then
                    // never adjusted.
                    model.StateChanged += OnModelStateChanged;
                }
            }
        }

        // Reacts only to GlobalKeyUpEventNotification whose key code is "Enter"; every other
        // notification is ignored.
        public void ReceiveNotification( object notification, object parameter )

        {
            var globalKeyUpEvent = notification as GlobalKeyUpEventNotification;

            if ( globalKeyUpEvent != null )
            {
                if ( globalKeyUpEvent.Event.code == "Enter" )
                {
                    var model = this.DataContext as LoginModel;

                    // The null-conditional call makes Enter do nothing when no LoginModel is
                    // attached.
                    model?.Effectuate();
                }
            }
        }

        protected void OnCreatePfxFile( MouseEvent e )

        {
            OnSelectOption( "pfx-create" );
        }

        protected void OnUsePfxFile( MouseEvent e )

        {
            OnSelectOption( "pfx-open" );
        }

        // Sends a command rather than changing the model, so connecting a repository is left to
        // whichever handler receives ChatRepositoryConnectUICommand.
        private void OnConnectRepository()

        {
            SendCommand( new ChatRepositoryConnectUICommand(), null );
        }

        // The two PFX button handlers funnel into this method. It does nothing when the data
        // context is not a LoginModel.
        private void OnSelectOption( string option )

        {
            var model = this.DataContext as LoginModel;

            model?.OnSelectOption( option );
        }

        private void OnModelStateChanged( object sender, sys.EventArgs e )

        {
            Trace( "@OnModelStateChanged ..." );

            //
            // Executing asynchronously avoid all the controls and their subordinates
            // do not get their turn to adjust their visibility ...
            //

            RTE.window.setTimeout( ReflectModelStateChange, 0 );
        }

        // Runs from the queued timer callback, so it reads the model state as it stands at that
        // moment, not at the time the event was raised.
        private void ReflectModelStateChange()

        {
            Trace( "@ReflectModelStateChange ..." );

            var model = this.DataContext as LoginModel;

            if ( model != null )
            {
                DORSANIA.Control controlToFocus = null;

                // IsCreating is checked first, so if both flags were set the container name field
                // would win over the password field.
                if ( model.IsCreating )
                {
                    controlToFocus = this.TryGetControl( "containername-input" );
                }
                else if ( model.IsOpening )
                {
                    controlToFocus = this.TryGetControl( "password-input" );
                }

                // TryGetControl returns null when the named input is not present, and in that case
                // focus is left as it is.
                if ( controlToFocus != null )
                {
                    Trace( "focusing ..." );

                    DORSANIA.FocusManager.SetFocus( controlToFocus );
                }
            }
        }
    }
}
