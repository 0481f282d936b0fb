/*
 * A partial interactive control presents a session-setup sequence through seven named markup
 * templates: a busy indicator, identity-provider selection, key-file parameters, repository
 * selection, workspace parameters, user import, and a failure notice. It reads its WelcomeModel
 * from DataContext and forwards both button actions and dialog commands to that model. When
 * DataContext is set, it subscribes to the model's StateChanged event. Commands the model does not
 * handle fall back to the base control.
 */
using System;
using QUASADEX.UI;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Controls.Buttons;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Templates;
using Applications.Chat.Models;
using Applications.Chat.Data;
using Applications.Chat.Commands;


namespace Applications.Chat.Controls
  {
  // Brace bindings such as {Actions}, {Content} and {Error} are resolved against the data context.
  // In the identity-selection template, the ItemsControl lists ProviderListing/Providers, and the
  // DataTemplate attribute below renders each AuthenticationProvider with an
  // AuthenticationProviderItemControl.
  [ControlTemplate("working", @"
        <section class='.'>
            <header>
                Session Setup ...
            </header>
            <p>
                <RotatingDotsControl Size='48'/>
            </p>
        </section>
    ")]
  [ControlTemplate("identity-selection", @"
        <section class='.'>
            <header>
                {CHAT.R.IdentitySelection.Header}
            </header>
            <p>
                {CHAT.R.IdentitySelection.Description}
            </p>
            <div>
                <ItemsControl ItemsSource='{ProviderListing/Providers}' />
            </div>
        </section>
    ")]
  [ControlTemplate("key-file-parameters", @"
        <section class='.'>
            <header>
                <ContentPresenter Content='{KeyFileLogin/Header}' />
            </header>
            <div class='HorizontalContainer ActionButtonContainer'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
            <p>
                {CHAT.R.IdentityKeyFile.Description}
            </p>
            <p>
                <ContentPresenter Content='{KeyFileLogin/Description}' />
            </p>
            <p>
                <ContentPresenter Content='{Content}' />
            </p>
        </section>
    ")]
  [ControlTemplate("repository-selection", @"
        <section class='.'>
            <header>
                {CHAT.R.RepositorySelection.Header}
            </header>
            <div class='HorizontalContainer ActionButtonContainer'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
            <p>
                {CHAT.R.RepositorySelection.Description}
            </p>
            <p>
                <ContentPresenter Content='{RepositorySelector}' />
            </p>
        </section>
    ")]
  [ControlTemplate("workspace-parameters", @"
        <section class='.'>
            <header>
                {CHAT.R.WorkspaceParameters.Header}
            </header>
            <div class='HorizontalContainer ActionButtonContainer'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
            <p>
                {CHAT.R.WorkspaceParameters.Description}
            </p>
            <p>
                <ContentPresenter Content='{SessionStatusView}' />
            </p>
        </section>
    ")]
  [ControlTemplate("user-import", @"
        <section class='.'>
            <header>
                {CHAT.R.CredentialImport.Header}
            </header>
            <div class='HorizontalContainer ActionButtonContainer'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
            <p>
                <ContentPresenter Content='{Content}' />
            </p>
        </section>
    ")]
  [ControlTemplate("failed", @"
        <section class='.'>
            <header>
                Operation Failed
            </header>
            <div class='HorizontalContainer ActionButtonContainer'>
                <AcceptButtonControl />
            </div>
            <p>
                The requested task could not be performed successfully.
            </p>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </section>
    ")]

  [DataTemplate(typeof(AuthenticationProvider), typeof(AuthenticationProviderItemControl))]
  partial class WelcomeControl: InteractiveControl
    {
    #region Actions

    // Each action handler fetches the model with an 'as' cast. If DataContext is null or is not a
    // WelcomeModel, the action does nothing and raises no error.
    protected void OnIdentityCube()
      {
      var model = this.DataContext as WelcomeModel;
      if (model != null)
        model.UseDigid();
      }

    protected void OnIdentityKeyFile()
      {
      var model = this.DataContext as WelcomeModel;
      if (model != null)
        model.UseIdentityFile();
      }

    // This handler makes the same model call as the DialogEffectuateUICommand branch of
    // ExecuteCommand, but discards the bool that Effectuate returns.
    protected void OnOK()
      {
      var model = this.DataContext as WelcomeModel;
      if (model != null)
        model.Effectuate();
      }

    protected void OnCancel()
      {
      var model = this.DataContext as WelcomeModel;
      if (model != null)
        model.Cancel();
      }

    #endregion

    #region DataContext

    // The base handler runs first, and the subscription follows only for the "DataContext"
    // property. Any other property name passes through the switch unchanged.
    protected override void OnPropertyChanged(string name)
      {
      base.OnPropertyChanged(name);
      switch (name)
        {
        case "DataContext":
          var model = this.DataContext as WelcomeModel;
          if (model != null)
            model.StateChanged += OnModelStateChanged;
          break;
        }
      }

    #endregion

    #region Handlers

    // Dialog commands are matched by type and mapped one-to-one onto model calls; result is true
    // only when the model reports that it handled the command. Provider selection also requires
    // the parameter to be an AuthenticationProvider. For example, a ChatAuthServiceSelectUICommand
    // with a string parameter skips the model entirely and goes to the base handler.
    protected override bool ExecuteCommand(object command, object parameter)
      {
      var result = false;

      var model = this.DataContext as WelcomeModel;
      if (model != null)
        {
        if (command is DialogEffectuateUICommand)
          {
          result = model.Effectuate();
          }
        else if (command is DialogCancelUICommand)
          {
          result = model.Cancel();
          }
        else if (command is DialogAcceptUICommand)
          {
          result = model.Accept();
          }
        else if (command is ChatAuthServiceSelectUICommand && parameter is AuthenticationProvider)
          {
          result = model.SelectProvider((AuthenticationProvider)parameter);
          }
        }

      // A false result covers three cases: no model, an unrecognised command, or a model call that
      // declined. In each case the base control still gets a chance to handle the command.
      if (!result)
        result = base.ExecuteCommand(command, parameter);
      return result;
      }

    // The handler only writes a trace entry and does not change what the control displays.
    private void OnModelStateChanged(object sender, EventArgs e)
      {
      this.Trace("@OnModelStateChanged");
      }

    #endregion
    }

  }
