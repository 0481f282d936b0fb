/*
 * Draws a spinner of nine small SVG circles on a ring, inside a group that a timer turns 3 degrees
 * every 40 ms. Render builds the SVG inside Parent, scaled from a 16-unit design to Size pixels.
 * RenderComplete starts the timer chain, which keeps going only while Parent is still in the
 * document body. Changing Size calls Invalidate.
 */
using System;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    public class RotatingDotsControl
        : LayoutControl
    {
        Element _gx;

        /// <summary>
        /// Current rotation in degrees; it grows by 3 on every tick and is never wrapped.
        /// </summary>
        double _t;

        Document _dom;

        public double Size
        {
            get
            {
                return _size;
            }
            set
            {
                SetSize(value);
            }
        }
        double _size;

        public RotatingDotsControl()
        {
            _t = 0;
            _size = 16;
            Trace("ctor");
        }

        protected override void Render()
        {
            // CreateSvgElement depends on _dom, so it must be set before any element is created.
            _dom = Parent.ownerDocument;

            var style = this.Style;

            var svg = CreateSvgElement("svg");
            svg.setAttribute("app-style", "disable");

            Trace("[RotatingDotsControl] setup size " + Size + ".");

            var size = Size;
            // Example: a Size of 32 gives a scale of 2; translating by 8 and then scaling puts the
            // ring's centre at the middle of the box.
            var scale = size / 16;

            svg.setAttribute("width", (size) + "px");
            svg.setAttribute("height", (size) + "px");

            var scaling = CreateSvgElement("g");
            svg.appendChild(scaling);
            scaling.setAttribute("transform", "scale(" + scale + ") translate(8, 8)");

            var gx = CreateSvgElement("g");
            scaling.appendChild(gx);
            gx.setAttribute("transform", "rotate(0)");
            _gx = gx;

            var count = 9;

            // The angle is about 0.698 radians, roughly 40 degrees, between neighbouring dots.
            var tau = 6.283;
            var angle = tau / count;

            var cx = 0;
            var cy = 0;

            // The radius is 6 and each dot's radius is 1, so the dots reach at most 7 units from
            // the centre of the 16-unit box.
            var radius = 6;

            for (var i = 0; i < count; i++)
            {
                var x = cx + radius * Math.Cos((i * angle));
                var y = cy + radius * Math.Sin((i * angle));

                var circle = CreateSvgElement("circle");
                circle.setAttribute("cx", x + "px");
                circle.setAttribute("cy", y + "px");
                circle.setAttribute("r", "1px");
                circle.setAttribute("class", "RotatingDotsControlDot");

                if (style != null)
                {
                    // When the control has a style, its class replaces the default dot class.
                    circle.setAttribute("class", style.ClassName);
                }

                gx.appendChild(circle);
            }

            Parent.appendChild(svg);
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case "Size":

                    Invalidate();
                    break;
            }
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();

            ScheduleAngleUpdate();
        }

        Element CreateSvgElement(string tagname)
        {
            return _dom.createElementNS("http://www.w3.org/2000/svg", tagname);
        }

        void ScheduleAngleUpdate()
        {
            // The flag keeps at most one timeout pending, so a second RenderComplete does not
            // start a second, faster chain.
            if (!_waiting)
            {
                _waiting = true;

                RTE.window.setTimeout(
                    () =>
                        UpdateAngle(),
                    40);
            }
        }

        bool _waiting;

        void UpdateAngle()
        {
            // Once Parent leaves the body, the chain ends with _waiting still true, so later calls
            // to ScheduleAngleUpdate do nothing.
            if (RTE.document.body.contains(Parent))
            {
                _waiting = false;

                // At 3 degrees every 40 ms, the dots turn about 75 degrees per second.
                _t += 3;
                _gx.setAttribute("transform", "rotate(" + _t + ")");

                ScheduleAngleUpdate();
            }
            else
            {
                // STOP => component is gone
            }
        }

        void SetSize(double value)
        {
            _size = value;

            // The change notification reaches OnPropertyChanged, whose Size case calls Invalidate.
            TriggerPropertyChanged("Size");
        }
    }
}
