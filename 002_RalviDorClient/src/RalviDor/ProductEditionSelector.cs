/*
 * Holds the current ProductEdition as a read-only dependency property, set to Dopog at
 * construction. Every constructor call overwrites the static _instance, so Selector returns the
 * most recently created object, or lazily creates one if none exists yet.
 */
using System.Windows;

namespace RalviDor
{
    public class ProductEditionSelector : DependencyObject
    {
        /// <summary>
        /// Shared by the constructor and Selector; an instance created from XAML replaces any
        /// earlier one.
        /// </summary>
        private static ProductEditionSelector _instance;

        public ProductEditionSelector()
        {
            Edition = ProductEdition.Dopog;
            _instance = this;
        }

        public ProductEdition Edition
        {
            get { return (ProductEdition)GetValue(EditionProperty); }
            private set { SetValue(EditionProperty, value); }
        }

        public static readonly DependencyProperty EditionProperty =
            DependencyProperty.Register("Edition",
                                                     typeof(ProductEdition),
                                                     typeof(ProductEditionSelector));
        public static ProductEditionSelector Selector
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProductEditionSelector();
                }
                return _instance;
            }
        }

    }
    public enum ProductEdition { Dopog };
}
