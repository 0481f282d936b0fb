/*
 * Base for controls that render through a ControlTemplate, look their parts up by name and apply a
 * Style. Render asks SelectControlTemplate for an explicit or dictionary template and applies it,
 * or renders an error. RenderComplete then applies the style. Templates register named elements
 * and controls into _elements, which RenderBegin clears, so lookups are valid only after a render.
 * Focus first offers focus to the control itself, then walks its descendants.
 */
using System;
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA.Diagnostics;
using DORSANIA.Extensions;
using DORSANIA.Templates;

namespace DORSANIA
{
  public abstract partial class LayoutControl : ResourceControl, IResourceDictionaryContainer,
    IControlWithFocus
  {
    /// <summary>
    /// Name-to-part map filled by RegisterElement during rendering; values are Elements or
    /// Controls.
    /// </summary>
    private readonly Dictionary<string, object> _elements;
    /// <summary>
    /// Resolved once, on first read of Style, from the control's resource dictionary.
    /// </summary>
    private Lazy<Style> _style;

    private ControlTemplate _controltemplate;

    [NotifyProperty]
    public partial bool IsEnabled { get; set; }

    public Style Style { get { return _style.Value; } }

    public ControlTemplate ControlTemplate
    {
      get { return _controltemplate; }
      set { SetControlTemplate(value); }
    }

    protected bool IsInVisualTree
    {
      // True only when Parent exists and its owning document contains it.
      get { return Parent != null && Parent.ownerDocument.contains(Parent); }
    }

    public bool IsRendering { get; private set; }

    protected LayoutControl()
    {
      _elements = new Dictionary<string, object>();
      // Deferred because Dictionary is built by InitializeComponent overrides, which should not
      // run inside the constructor.
      _style = new Lazy<Style>(ValidateStyle);
      IsEnabled = true;
    }

    protected virtual void OnApplyStyle()
    {
      if (Style != null)
        Style.ApplyTo(Parent);
    }

    protected virtual bool OnFocusAssigned()
    {
      return false;
    }

    private Style ValidateStyle()
    {
      return Dictionary.LookupStyle(null, null);
    }

    protected override void RenderBegin()
    {
      base.RenderBegin();
      _elements.Clear();
    }

    protected override void Render()
    {
      try
      {
        // The finally block resets the flag even if template application throws.
        IsRendering = true;
        // Called again in RenderComplete, because the template may have changed Parent's contents.
        AssociateWithParent();
        var t = SelectControlTemplate();
        if (t != null)
          t.ApplyTo(this);
        else
          OnTemplateNotFound();
      }
      finally
      {
        IsRendering = false;
      }
    }

    protected override void RenderComplete()
    {
      base.RenderComplete();
      AssociateWithParent();
      OnApplyStyle();
    }

    protected virtual ControlTemplate SelectControlTemplate()
    {
      // An explicit ControlTemplate wins; otherwise the dictionary's default (null key) is used.
      var t = ControlTemplate ?? Dictionary.LookupControlTemplate(null);
      if (t == null)
        Warning("E2088-26: default control template for [" + this + "] was not found.");
      return t;
    }

    protected virtual void OnTemplateNotFound()
    {
      ErrorRenderer.RenderError(Parent, "E2088-26: [" + this + "] no [ControlTemplate].", null);
    }

    protected ControlTemplate GetTemplate(string name)
    {
      // Calls ValidateDictionary, which builds a new dictionary on every call rather than reading
      // the cached Dictionary.
      return ValidateDictionary().LookupControlTemplate(name);
    }

    protected void RegisterElement(string name, object e)
    {
      // Remove before Add makes re-registering a name replace the earlier part rather than throw a
      // duplicate-key error.
      _elements.Remove(name);
      _elements.Add(name, e);
    }

    protected Element GetElement(string name)
    {
      return (Element) GetNamedChild(name);
    }

    protected Element TryGetElement(string name)
    {
      return (Element) GetNamedChild(name, false);
    }

    protected Control GetControl(string name)
    {
      return (Control) GetNamedChild(name);
    }

    protected Control TryGetControl(string name)
    {
      return (Control) GetNamedChild(name, false);
    }
    
    protected Style GetDefaultStyle()
    {
      // Falls back to the ResourceManager lookup by this control's runtime type when the
      // dictionary holds no style.
      var style = Style ?? ResourceManager.LookupControlStyle(Parent, GetType(), null);
      if (style == null)
        Warning("W2092-14: control default style not found.");
      return style;
    }

    protected void ToggleElementVisibility(string name, bool enable)
    {
      var e = (HTMLElement) TryGetElement(name);
      if (e != null)
      {
        // When enabling, restores the tag's default display value (for example, block or inline)
        // rather than an empty string.
        var display = VisibilityManager.GetDefaultElementDisplayStyle(e.tagName);
        e.style.setProperty("display", enable ? display : "none");
      }
      else
        Trace("W3288-08: element '" + name + "' was missing.");
    }

    protected void ToggleElementClass(string name, bool enable, string classname)
    {
      var e = (HTMLElement) TryGetElement(name);
      if (e != null)
      {
        if (enable)
          e.SetClassName(classname);
        else
          e.RemoveClassName(classname);
      }
    }

    protected bool SendCommand(object command, object parameter = null)
    {
      return CommandManager.SendRoutedCommand(Parent, command, parameter);
    }

    public bool Focus()
    {
      const byte FOCUSCONTROL = 0;
      const byte ENUMERATESUBCONTROLS = 1;

      var result = false;

      // The loop stops at the first step that succeeds: the control's own OnFocusAssigned, then a
      // descendant search.
      for (byte step = 0; !result && step < 2; step++)
      {
        switch (step)
        {
          case FOCUSCONTROL:
            result = OnFocusAssigned();
            break;
          case ENUMERATESUBCONTROLS:
            result = EnumerateFocusControls();
            break;
        }
      }

      return result;
    }

    private bool EnumerateFocusControls()
    {
      var enumerator = new NodeEnumerator();
      enumerator.AddHandler(e =>
      {
        // Skips the control's own root element so only elements below it are offered focus.
        if (e != Parent)
        {
          var c = ControlManager.GetAssociatedControl(e) as IControlWithFocus;
          // The first descendant control that accepts focus ends the whole walk.
          if (c != null && c.Focus())
            return NodeEnumerationResult.Stop;
        }
        return NodeEnumerationResult.Continue;
      });

      return enumerator.ApplyTo(Parent) == NodeEnumerationResult.Stop;
    }

    private void SetControlTemplate(ControlTemplate value)
    {
      _controltemplate = value;
      // Forces a re-render so the new template is applied.
      Invalidate();
    }

    private object GetNamedChild(string name, bool failif = true)
    {
      object result = null;
      // With no Parent the lookup is skipped and null is returned, even for a registered name.
      if (Parent != null)
        _elements.TryGetValue(name, out result);
      if (result == null && failif)
        Warning("E2091-08: layout element '" + name + "' was not found in [" + this + "].");
      return result;
    }
  }
}
