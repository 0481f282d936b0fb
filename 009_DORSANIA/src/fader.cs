/*
 * Fades an element by laying a same-tag white overlay over it and stepping the overlay's alpha on
 * a timer. FadeOut or FadeIn sets the counters through Initialize, creates the overlay once and
 * inserts it as the element's first child, then Schedule starts the timer. On each tick, Update
 * moves the counter, repaints the overlay and schedules the next tick. When the counter passes its
 * end, Update removes the overlay and runs the optional completion callback.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
  public class Fader
  {
    private readonly Element _e;
    /// <summary>
    /// Seconds per tick; also the timer delay (0.05 s gives 50 ms).
    /// </summary>
    private readonly double _step;
    /// <summary>
    /// Created once per Fader and reused by later fades.
    /// </summary>
    private HTMLElement _overlay;
    /// <summary>
    /// Tick count for one fade: Duration / _step, so the default 1 s gives 20.
    /// </summary>
    double _steps;
    /// <summary>
    /// Current tick position; the overlay alpha is _value / _steps.
    /// </summary>
    double _value;
    /// <summary>
    /// +1 fades out (white grows), -1 fades in (white shrinks), 0 ends at the next tick.
    /// </summary>
    int _increment;

    public Fader(Element e)
    {
      _e = e;
      _step = 0.05;
      Duration = 1;
    }

    private void Trace(string m)
    {
      RTE.console.log("[" + this + "] " + m);
    }

    /// <summary>
    /// Fade length in seconds, read by Initialize when a fade starts. Set it before calling FadeOut
    /// or FadeIn.
    /// </summary>
    public double Duration { get; set; }

    public void FadeOut(Action completion = null)
    {
      // Starts at alpha 0 and counts up. With 20 steps the overlay reaches alpha 1 at tick 20 and
      // is removed at tick 21.
      Initialize(1);

      CreateOverlay();
      _e.insertBefore(_overlay, _e.firstChild);

      Schedule(completion);
    }

    public void FadeIn(Action completion = null)
    {
      Initialize(-1);

      CreateOverlay();
      // Paints the overlay fully white (20/20) before insertion, so the element is covered from
      // the first frame.
      UpdateOverlayBackground();
      _e.insertBefore(_overlay, _e.firstChild);

      Schedule(completion);
    }

    private void Initialize(int dir)
    {
      _steps = Duration / _step;
      // Fade-in starts at the top, for example 20, and counts down to below 0.
      _value = dir < 0 ? _steps : 0;
      _increment = dir;
    }

    private void Schedule(Action completion)
    {
      // Each tick schedules the next one, so only one timer is pending at a time.
      RTE.window.setTimeout(() => Update(completion), 1000.0 * _step);
    }

    private void Update(Action completion)
    {
      var completed = false;

      if (_increment > 0)
      {
        _value += _increment;
        completed = _value > _steps;
      }
      else if (_increment < 0)
      {
        _value += _increment;
        completed = _value < 0;
      }
      else
        completed = true;

      if (completed)
      {
        RemoveOverlay();

        if (completion != null)
          completion();
      }
      else
      {
        UpdateOverlayBackground();
        Schedule(completion);
      }
    }

    private void UpdateOverlayBackground()
    {
      // Alpha runs from 0 to 1. With 20 steps, _value 5 gives rgba(255,255,255,0.25).
      var bkg = "rgba(255,255,255," + (_value / _steps) + ")";
      _overlay.style.setProperty("background", bkg);
    }

    private void RemoveOverlay()
    {
      // Removes only a first child carrying the fader-overlay class, so any other first child is
      // left alone.
      var firstChild = _e.firstChild;
      if (firstChild != null)
        if (firstChild.nodeType == NodeType.Element)
          if (((Element) firstChild).HasClassName("fader-overlay"))
            _e.removeChild(firstChild);
    }

    private void CreateOverlay()
    {
      if (_overlay == null)
      {
        // Uses the faded element's own tag name, so the overlay is an element of the same kind.
        _overlay = (HTMLElement) _e.ownerDocument.createElement(_e.tagName);
        _overlay.setAttribute("class", "fader-overlay");
        _overlay.setAttribute("style", "background: transparent; position: absolute;");
        CopyClientRect();
      }
    }

    private void CopyClientRect()
    {
      var rc = _e.getBoundingClientRect();
      // Offset values are relative to the element's offset parent, so the absolutely positioned
      // overlay lands over the element within that same container.
      _overlay.style.setProperty("left", _e.offsetLeft + "px");
      _overlay.style.setProperty("top", _e.offsetTop + "px");
      _overlay.style.setProperty("width", _e.offsetWidth + "px");
      _overlay.style.setProperty("height", _e.offsetHeight + "px");
    }
  }
}
