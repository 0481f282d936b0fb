/*
 * Turns navigation commands into calls on abstract navigation hooks and records each successful
 * one in browser history and in settings. ExecuteCommand picks the hook by command type, and
 * OnNavigated serialises a NavigationEntry into pushState and the LastNavigatedCommand setting. A
 * popstate event or TryNavigateToLastNavigated deserialises an entry and rebuilds the command
 * through NavigateToEntry, then feeds it back into ExecuteCommand. The _popstateactive flag stops
 * those replays from being pushed onto the history again.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using DORSANIA.Commands;
using System.Collections.Generic;
using CS2JS.DotNet;
using DORSANIA.Interfaces;

namespace DORSANIA
{
  public abstract class NavigationHistoryManager
  {
    public bool Verbose = false;

    /// <summary>
    /// True only while a popstate entry is being replayed; it suppresses OnNavigated so going back
    /// does not add a new history entry.
    /// </summary>
    bool _popstateactive;

    /// <summary>
    /// Used as the sender when entries are replayed from history or settings.
    /// </summary>
    public abstract Control MasterControl { get; }

    protected SettingsManager Settings { get; private set; }

    public NavigationHistoryManager()
    {
      Trace("M3985-02: navigation manager ...");
      Settings = new SettingsManager(GetType());
      // The listener is added once per instance in the constructor and is never removed here.
      RTE.window.addEventListener<PopStateEvent>("popstate", OnPopState);
    }

    protected abstract bool NavigateToDocument(Control sender, string documenturi);

    protected abstract bool NavigateToModel(Control sender, object model);

    protected abstract bool NavigateToAction(Control sender, object actioncommand);

    protected void Trace(string message)
    {
      if (Verbose)
        RTE.console.log("[" + GetType().Name + "] " + message);
    }

    protected void Warning(string message) {  RTE.console.warn(message); }

    public bool ExecuteCommand(Control sender, NavigationUICommand command)
    {
      var result = false;
      var popitstate = false;

      var c = command as NavigateToDocumentUICommand;
      if (c != null)
        result = NavigateToDocument(sender, c.DocumentURI);
      else
      {
        var m = command as NavigateToModelUICommand;
        if (m != null)
        {
          // Returns null when the model type cannot be created, and the navigation is then dropped
          // with a warning.
          var model = CreateModel(m);
          if (model != null)
            result = NavigateToModel(sender, model);
          else
            Warning("W4127-12: model unavailable, navigation dismissed.");
        }
        else
        {
          var a = command as NavigateToActionUICommand;
          if (a != null)
          {
            var t = Utility.FindType(a.ActionTypeReference);
            if (t != null)
            {
              // Only types that derive from Command are accepted; others leave the action null.
              var action = Activator.CreateInstance(t) as Command;
              if (action != null)
                result = NavigateToAction(sender, action);
              else
                Warning("W4134-18: action object [" + a.ActionTypeReference + "] unavailable, navigation dismissed.");
            }
            else
              Warning("W4134-17: action command [" + a.ActionTypeReference + "] unavailable, navigation dismissed.");
          }
          else if (command is NavigateBackUICommand)
          {
            // Back navigation is left to the browser, whose popstate event then replays the
            // earlier entry. popitstate keeps this step out of the history.
            RTE.window.history.back();
            result = true;
            popitstate = true;
          }
          else
            Warning("W3973-03: navigate [" + command + "] was not supported.");
        }
      }

      Trace("M4347-02: navigated [" + command + "].");

      // Only successful forward navigations started outside a popstate replay are recorded.
      if (result && !popitstate && !_popstateactive)
        OnNavigated(command);

      return result;
    }

    public void DispatchNotification(Control sender, NotificationCommand notification)
    {
      Element start;
      if ((start = sender.Parent) != null)
      {
        var enumerator = new NodeEnumerator();
        // The handler always returns Continue, so every element under sender.Parent, including
        // that element itself, is offered the notification.
        enumerator.WithHandler(element => NotificationToReceivers(element, notification));
        enumerator.ApplyTo(start);
      }
    }

    public bool TryNavigateToLastNavigated()
    {
      var result = false;
      try
      {
        var json = Settings.ReadString("LastNavigatedCommand");
        var ls = JsonCommandSerializer.Deserialize(json) as NavigationEntry;

        if (ls != null)
          result = NavigateToEntry(ls);
      }
      catch (Exception x)
      {
        Trace("M4041-12: LastNavigatedCommand was not available:" + x);
        
      }
      return result;
    }

    public void ClearLastNavigated()
    {
      // Stores null so the next TryNavigateToLastNavigated finds no entry.
      Settings.WriteString("LastNavigatedCommand", null);
    }

    private void OnNavigated(NavigationUICommand command)
    {
      var entry = new NavigationEntry(command);
      var json = JsonCommandSerializer.Serialize(entry);

      // Pushes the current URL unchanged; the navigation is kept only in the state object.
      var uri = RTE.window.location.href;
      // Entries are stored as JSON strings, which OnPopState reads back through e.state.
      RTE.window.history.pushState(json, "", uri);

      Settings.WriteString("LastNavigatedCommand", json);

      Trace("M4041-11: LastNavigatedCommand := " + json);
    }

    private void OnPopState(PopStateEvent e)
    {
      var result = false;
      try
      {
        // Set inside try and cleared in finally, so a failing replay cannot leave history
        // recording turned off.
        _popstateactive = true;
        var entry = JsonCommandSerializer.Deserialize(e.state as string) as NavigationEntry;
        if (entry != null)
          result = NavigateToEntry(entry);
      }
      finally
      {
        _popstateactive = false;
      }
      if (result)
      {
        // The event is consumed only when the entry was replayed successfully.
        e.preventDefault();
        e.stopPropagation();
      }
    }

    private bool NavigateToEntry(NavigationEntry entry)
    {
      bool result;
      // Rebuilds a command of the recorded type and then refills only the fields that belong to
      // that kind.
      var command = Activator.CreateInstance(Utility.FindType(entry.CommandTypeName)) as NavigationUICommand;
      var c = command as NavigateToModelUICommand;
      if (c != null)
      {
        c.ModelTypeReference = entry.ModelTypeName;
        c.Parameters = entry.ModelParameters;
      }
      else
      {
        var a = command as NavigateToActionUICommand;
        if (a != null)
          a.ActionTypeReference = entry.ActionTypeName;
        else
        {
          var d = command as NavigateToDocumentUICommand;
          if (d != null)
            d.DocumentURI = entry.DocumentURI;
        }
      }
      result = ExecuteCommand(MasterControl, command);
      return result;
    }

    private NodeEnumerationResult NotificationToReceivers(Element element,
      NotificationCommand notification)
    {
      var receiver = ControlManager.GetAssociatedControl(element) as INotificationReceiver;
      if (receiver != null)
        receiver.ReceiveNotification(notification, null);

      return NodeEnumerationResult.Continue;
    }

    private object CreateModel(NavigateToModelUICommand command)
    {
      object output = null;
      try
      {
        // The instance exists before its properties are written, so if a property write throws,
        // the warning is logged and that instance is still returned.
        output = Activator.CreateInstance(Utility.FindType(command.ModelTypeReference));
        var gd = command.Parameters;
        if (gd != null)
          foreach (var d in gd)
            Utility.WriteObjectProperty(output, d.Name, d.Value);
        Trace("M4127-11: model [" + output + "] created.");
      }
      catch (Exception x)
      {
        Warning("W3978-05: model [" + command.ModelTypeReference + "] was not created: " +
                  x);
      }
      return output;
    }

    /// <summary>
    /// Flat record serialised to JSON for history state and settings. Only the fields for the
    /// recorded command's kind are filled.
    /// </summary>
    private class NavigationEntry
    {
      public string CommandTypeName;
      public string ModelTypeName;
      public string ActionTypeName;
      public List<NameValuePair> ModelParameters;
      public string DocumentURI;

      /// <summary>
      /// For reading an entry back from its serialized form.
      /// </summary>
      public NavigationEntry()
      {
      }

      public NavigationEntry(NavigationUICommand command)
      {
        // Stores the type's short name, which NavigateToEntry later resolves through
        // Utility.FindType.
        CommandTypeName = command.GetType().Name;
        var nm = command as NavigateToModelUICommand;
        if (nm != null)
        {
          ModelTypeName = nm.ModelTypeReference;
          ModelParameters = nm.Parameters;
        }
        else
        {
          var na = command as NavigateToActionUICommand;
          if (na != null)
            ActionTypeName = na.ActionTypeReference;
          else
          {
            var nd = command as NavigateToDocumentUICommand;
            if (nd != null)
              DocumentURI = nd.DocumentURI;
          }
        }
      }
    }
  }
}
