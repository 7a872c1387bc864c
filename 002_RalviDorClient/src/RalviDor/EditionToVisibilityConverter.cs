/*
 * Binding converter that turns a ProductEdition into a Visibility. The parameter must name an
 * edition plus the marker Inverted or NonInverted, in either order. Conversion is one-way;
 * ConvertBack always throws.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace RalviDor
{
    internal class EditionToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If the bound value is not a ProductEdition, for example null, it is treated as
            // Dopog.
            ProductEdition editionParameter = ProductEdition.Dopog;
            bool invertParameterNeeded = false;

            if (value is ProductEdition )
            {
                editionParameter = (ProductEdition)value;                
            }
            // The parameter is parsed on every call, so a malformed parameter throws during
            // binding, not at load time.
            Tuple<ProductEdition, bool> tupleConvertParameters = GetConvertingParameters(parameter as String);

            invertParameterNeeded = tupleConvertParameters.Item2;

            // For example, with the parameter "Dopog,NonInverted" a Dopog value gives Visible,
            // while "Dopog,Inverted" gives Collapsed.
            if (editionParameter == tupleConvertParameters.Item1)
            {
                return (invertParameterNeeded ? Visibility.Collapsed : Visibility.Visible);
            }
            else
            {
                return (invertParameterNeeded ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Returns the edition to compare and whether the result is inverted. A null or empty
        /// parameter, or one that is not exactly two comma-separated parts, raises
        /// ArgumentException.
        /// </summary>
        private Tuple<ProductEdition, bool> GetConvertingParameters( String strToParse )
        {
            Tuple<ProductEdition, bool> returnTuple = null;

            if ( String.IsNullOrEmpty(strToParse) )
            {
                throw new ArgumentException("IsEditionToVisibilityConverter: converter parameter is null or empty");
            }

            // Parts are not trimmed, so "Dopog, Inverted" leaves " Inverted" as the marker, which
            // matches neither marker and throws.
            String[] arrParse = strToParse.Split(',');

            if(arrParse.Count() != 2)
            {
                throw new ArgumentException("IsEditionToVisibilityConverter: Parameter of converter must looks like \"param1,param2\", your argument is: " + strToParse);
            }

            ProductEdition editionToCompare;

            // The first part is tried as the edition first, so the second must then be the marker.
            // Enum.TryParse is case-sensitive here and also accepts numeric strings.
            if (Enum.TryParse(arrParse[0], out editionToCompare))
            {
                if (arrParse[1] == "Inverted")
                {
                    returnTuple = new Tuple<ProductEdition, bool>(editionToCompare, true);
                }
                else if (arrParse[1] == "NonInverted")
                {
                    returnTuple = new Tuple<ProductEdition, bool>(editionToCompare, false);
                }
                else
                {
                    throw new Exception("IsEditionToVisibilityConverter: Can''t determine is parameter inverted or not");
                }
            }
            else if ( Enum.TryParse(arrParse[1], out editionToCompare ))
            {
                if (arrParse[0] == "Inverted")
                {
                    returnTuple = new Tuple<ProductEdition, bool>(editionToCompare, true);
                }
                else if (arrParse[0] == "NonInverted")
                {
                    returnTuple = new Tuple<ProductEdition, bool>(editionToCompare, false);
                }
                else
                {
                    throw new Exception("IsEditionToVisibilityConverter: Can''t determine is parameter inverted or not");
                }
            }
            else
            {
                throw new ArgumentException("IsEditionToVisibilityConverter: neither part of the parameter names an edition: " + strToParse);
            }
            return returnTuple;            
        }

        /// <summary>
        /// Throwing here limits bindings that use this converter to one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
