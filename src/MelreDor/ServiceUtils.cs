/*
 * Converts between underscore_words and PascalCase names one character at a time, with
 * invariant-culture casing.
 */
namespace MelreDor
{
    using System.Text;

    public static class ServiceUtils
    {
        /// <summary>
        /// "bundle_id" becomes "BundleId".
        /// </summary>
        public static string UnderscoreWordsToPascalCase( string name )
        {
            var result = new StringBuilder();
            foreach ( string word in name.Split( '_' ) )
            {
                // Empty pieces from leading, trailing or doubled underscores are dropped, so
                // "__a__b" gives "AB".
                if ( word.Length == 0 ) continue;
                result.Append( char.ToUpperInvariant( word[ 0 ] ) ).Append( word.Substring( 1 ) );
            }
            return result.ToString();
        }

        /// <summary>
        /// "BundleId" becomes "bundle_id".
        /// </summary>
        public static string PascalToUnderscoreCase( string name )
        {
            var result = new StringBuilder();
            for ( int i = 0; i < name.Length; i++ )
            {
                // Every uppercase letter except the first gets an underscore, so runs of capitals
                // split apart: "URLName" gives "u_r_l_name".
                if ( char.IsUpper( name[ i ] ) && i > 0 ) result.Append( '_' );
                result.Append( char.ToLowerInvariant( name[ i ] ) );
            }
            return result.ToString();
        }
    }
}
