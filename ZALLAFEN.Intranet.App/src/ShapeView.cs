/*
 * Adds three bindable properties to BoxView: a shape, an outline colour and a corner radius. They
 * only store values, and nothing in this class draws with them.
 */
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// A box, circle or circle indicator filled with Color and outlined with StrokeColor.
    /// </summary>
    public class ShapeView : BoxView
    {
        /// <summary>
        /// Box is the shape used until one is set.
        /// </summary>
        public static readonly BindableProperty ShapeTypeProperty =
            BindableProperty.Create(nameof(ShapeType), typeof(ShapeType), typeof(ShapeView), ShapeType.Box);

        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(ShapeView), Color.Default);

        /// <summary>
        /// A double that defaults to 0 and is kept separate from BoxView's own CornerRadius.
        /// </summary>
        public static readonly BindableProperty CustomCornerRadiusProperty =
            BindableProperty.Create(nameof(CustomCornerRadius), typeof(double), typeof(ShapeView), 0d);

        public ShapeType ShapeType
        {
            get { return (ShapeType)GetValue(ShapeTypeProperty); }
            set { SetValue(ShapeTypeProperty, value); }
        }

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public double CustomCornerRadius
        {
            get { return (double)GetValue(CustomCornerRadiusProperty); }
            set { SetValue(CustomCornerRadiusProperty, value); }
        }
    }
}
