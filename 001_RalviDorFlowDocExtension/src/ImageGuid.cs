/*
 * An inline flow-document element that stores a width, a height and a text id as dependency
 * properties, and exposes that id parsed as a Guid.
 */
using System;
using System.Windows;
using System.Windows.Documents;
namespace RalviDor.FlowDocExtension
{

    public class ImageGuid : Inline
    {
        /// <summary>
        /// Width and Height both default to 0.0 through their metadata, so an element with no size
        /// set reports zero for each.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
    DependencyProperty.Register("Width", typeof(Double), typeof(ImageGuid),
        new UIPropertyMetadata(0.0));

        public Double Width
        {
            get { return (Double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(Double), typeof(ImageGuid),
        new UIPropertyMetadata(0.0));

        public Double Height
        {
            get { return (Double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// The default id is an empty string, so Guid returns Guid.Empty until Id is set.
        /// </summary>
        public static readonly DependencyProperty IdProperty =
        DependencyProperty.Register("Id", typeof(String), typeof(ImageGuid),
        new UIPropertyMetadata(string.Empty));

        public String Id
        {
            get { return (String)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public Guid Guid
        {
            get
            {


                Guid temp;
                // A null, empty or malformed id fails TryParse and falls through to Guid.Empty, so
                // a failed parse and an id of all zeros give the same result.
                if (Guid.TryParse(Id, out temp))
                {
                    return temp;
                }
                return Guid.Empty;
            }
        }
    }
}
