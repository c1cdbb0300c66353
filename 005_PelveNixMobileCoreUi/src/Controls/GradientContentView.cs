/*
 * Draws a two-colour linear gradient onto a SkiaSharp canvas view that the Grid holds as a child,
 * either filling the whole area or inside an ellipse. The constructor creates the canvas and wires
 * two handlers. A property-change handler asks the canvas to repaint, and the paint handler reads
 * every bindable property at that moment and draws from them. Only Style, StartColor and EndColor
 * changes trigger a repaint from this class; the other properties take effect at the next paint
 * the canvas gets for any other reason. All sizes come from the paint event info and are in
 * surface pixels.
 */
using System;
using System.ComponentModel;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    /// <summary>
    /// Chooses the gradient axis: Vertical runs top to bottom and Horizontal runs left to right;
    /// Vertical is the default for Orientation.
    /// </summary>
    public enum GradientOrientation
    {
        Vertical,
        Horizontal
    }

    public class GradientContentView : Grid
    {
        /// <summary>
        /// Created once in the constructor and never replaced; both handlers use it.
        /// </summary>
        private SkiaSharp.Views.Forms.SKCanvasView _canvas;
        
        #region Gradient StyleProperty
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(
            propertyName: nameof(Orientation),
            returnType: typeof(GradientOrientation),
            declaringType: typeof(GradientContentView),
            defaultValue: GradientOrientation.Vertical,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public GradientOrientation Orientation
        {
            get => (GradientOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }
        #endregion Gradient StyleProperty

        #region Oval Property
        public static readonly BindableProperty IsOvalProperty = BindableProperty.Create(
            propertyName: nameof(IsOval),
            returnType: typeof(bool),
            declaringType: typeof(GradientContentView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public bool IsOval
        {
            get => (bool)GetValue(IsOvalProperty);
            set => SetValue(IsOvalProperty, value);
        }
        #endregion Oval Property

        #region Outline Property
        public static readonly BindableProperty IsOutlineProperty = BindableProperty.Create(
            propertyName: nameof(IsOutline),
            returnType: typeof(bool),
            declaringType: typeof(GradientContentView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public bool IsOutline
        {
            get => (bool)GetValue(IsOutlineProperty);
            set => SetValue(IsOutlineProperty, value);
        }
        #endregion Outline Property

        #region IsUpSideDown Property
        public static readonly BindableProperty IsUpSideDownProperty = BindableProperty.Create(
            propertyName: nameof(IsUpSideDown),
            returnType: typeof(bool),
            declaringType: typeof(GradientContentView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public bool IsUpSideDown
        {
            get => (bool)GetValue(IsUpSideDownProperty);
            set => SetValue(IsUpSideDownProperty, value);
        }
        #endregion IsUpSideDown Property

        #region HFactor Property
        /// <summary>
        /// Multiplies the canvas width to give the ellipse's full width in oval mode; when IsOval
        /// is false it is ignored.
        /// </summary>
        public static readonly BindableProperty HFactorProperty = BindableProperty.Create(
            propertyName: nameof(HFactor),
            returnType: typeof(int),
            declaringType: typeof(GradientContentView),
            defaultValue: 2,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public int HFactor
        {
            get => (int)GetValue(HFactorProperty);
            set => SetValue(HFactorProperty, value);
        }
        #endregion HFactor Property

        #region VFactor Property
        /// <summary>
        /// Multiplies the canvas height to give the ellipse's full height in oval mode; with the
        /// default of 2 the ellipse is twice as tall as the canvas.
        /// </summary>
        public static readonly BindableProperty VFactorProperty = BindableProperty.Create(
            propertyName: nameof(VFactor),
            returnType: typeof(int),
            declaringType: typeof(GradientContentView),
            defaultValue: 2,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public int VFactor
        {
            get => (int)GetValue(VFactorProperty);
            set => SetValue(VFactorProperty, value);
        }
        #endregion VFactor Property
        
        #region StartColor Property
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(
            propertyName: nameof(StartColor),
            returnType: typeof(Color),
            declaringType: typeof(GradientContentView),
            defaultValue: Color.White,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public Color StartColor
        {
            get => (Color)GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }
        #endregion StartColor Property

        #region EndColor Property
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(
            propertyName: nameof(EndColor),
            returnType: typeof(Color),
            declaringType: typeof(GradientContentView),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null
        );

        public Color EndColor
        {
            get => (Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }
        #endregion EndColor Property

        
        public GradientContentView()
        {
            // The handler dereferences _canvas, so CreateCanvas must run before any Style or
            // colour change is raised.
            PropertyChanged += OnPropertyChanged;
            CreateCanvas();
        }

        private void CreateCanvas()
        {
            // IgnorePixelScaling false makes the surface size, and so every coordinate in the
            // paint handler, device pixels rather than layout units; with touch turned off the
            // canvas handles no gestures.
            _canvas = new SkiaSharp.Views.Forms.SKCanvasView
            {
                IgnorePixelScaling = false,
                EnableTouchEvents = false
            };

            _canvas.PaintSurface += OnCanvasViewPaintSurface;

            // Added as the Grid's first child, so any children added later share its cell and draw
            // over the gradient.
            Children.Add(_canvas);
        }
        
        
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only Style, StartColor and EndColor are checked; any other property name leaves the
            // surface as it is.
            if (args.PropertyName.Equals(nameof(Style)) ||
                args.PropertyName.Equals(nameof(StartColor)) ||
                args.PropertyName.Equals(nameof(EndColor)))
            {
                _canvas.InvalidateSurface();
            }
        }

        private void OnCanvasViewPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            var info = args.Info;
            var canvas = args.Surface.Canvas;

            // Clears to transparent, so pixels outside the ellipse do not keep an earlier frame.
            canvas.Clear();

            var sKColorStartColor = StartColor.ToSKColor();
            var sKColorEndColor = EndColor.ToSKColor();

            // Example with a 300 by 100 pixel surface and both factors at 2: the ellipse is 600 by
            // 200, centred at (150, 100) with radii 300 and 100. It spans x from -150 to 450 and y
            // from 0 to 200, so only its upper half lands on the surface, as a dome whose top
            // touches the middle of the top edge.
            var ovalHeight = (info.Height * VFactor);
            var ovalWidth = (info.Width * HFactor);

            // The division is done on integers before the float conversion, so an odd width such
            // as 301 gives 150, not 150.5.
            float cx = info.Width / 2;
            // The centre sits at half the ellipse height, so the ellipse's top touches the
            // surface's top edge whatever VFactor is.
            float cy = (float) ovalHeight / 2;

            if (IsOval)
            {
                using var paint = new SkiaSharp.SKPaint
                {
                    IsAntialias = true
                };

                if (IsOutline == true)
                {
                    // Outline mode strokes in StartColor with a 3-pixel line and no shader. The
                    // stroke is centred on the ellipse edge, so cy moves down by 3 to keep the top
                    // of the stroke inside the surface.
                    paint.Style = SkiaSharp.SKPaintStyle.Stroke;
                    paint.StrokeWidth = 3;
                    paint.IsStroke = true;
                    paint.Color = StartColor.ToSKColor();
                    cy = cy + paint.StrokeWidth;
                }
                else
                {
                    // The gradient runs left to right across the width when Horizontal, else top
                    // to bottom down the height.
                    using var shader = SkiaSharp.SKShader.CreateLinearGradient(
                        new SkiaSharp.SKPoint(0, 0),
                        Orientation == GradientOrientation.Horizontal
                            ? new SkiaSharp.SKPoint(info.Width, 0) : new SkiaSharp.SKPoint(0, info.Height),
                        new[] {sKColorStartColor, sKColorEndColor},
                        null,
                        SkiaSharp.SKShaderTileMode.Clamp);

                    // The gradient's endpoints are the surface edges, not the ellipse bounds, so
                    // the full colour range spans what is visible; Clamp repeats the end colours
                    // beyond them.
                    paint.Shader = shader;
                }

                // Rotates half a turn about the surface centre before drawing, so the dome hangs
                // from the bottom edge and the gradient runs in reverse.
                if (IsUpSideDown == true)
                    canvas.RotateDegrees(180, info.Width/2, info.Height/2);
                
                canvas.DrawOval(cx, cy , (float) ovalWidth / 2, (float) ovalHeight / 2, paint);

                if (IsOutline == true)
                {
                    // The fill reuses the same ellipse in EndColor after the stroke and covers the
                    // stroke's inner half, so only a 1.5-pixel rim of StartColor stays visible.
                    paint.Style = SkiaSharp.SKPaintStyle.Fill;
                    paint.Color = EndColor.ToSKColor();
                    canvas.DrawOval(cx, cy, (float) ovalWidth / 2, (float) ovalHeight / 2, paint);
                }
            }
            else
            {
                using var paint = new SkiaSharp.SKPaint {IsAntialias = true};

                using var shader = SkiaSharp.SKShader.CreateLinearGradient(
                    new SkiaSharp.SKPoint(0, 0),
                    Orientation == GradientOrientation.Horizontal
                        ? new SkiaSharp.SKPoint(info.Width, 0) : new SkiaSharp.SKPoint(0, info.Height),
                    new[] {sKColorStartColor, sKColorEndColor},
                    null,
                    SkiaSharp.SKShaderTileMode.Clamp);

                paint.Shader = shader;

                if (IsUpSideDown == true)
                    canvas.RotateDegrees(180, info.Width / 2, info.Height / 2);

                // DrawPaint fills the whole surface whatever the factors are; after the rotation,
                // a vertical gradient runs from EndColor at the top to StartColor at the bottom.
                canvas.DrawPaint(paint);
            }
        }
    }
}
