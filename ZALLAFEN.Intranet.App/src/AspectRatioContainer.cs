using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// Holds one view and makes its height the width times AspectRatio (1 gives a square).
    /// </summary>
    public class AspectRatioContainer : ContentView
    {
        public double AspectRatio { get; set; }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            if (double.IsInfinity(widthConstraint))
            {
                return base.OnMeasure(widthConstraint, heightConstraint);
            }
            return new SizeRequest(new Size(widthConstraint, widthConstraint * AspectRatio));
        }
    }
}
