/*
 * Reports the current version as the last entry of History, so appending an entry advances
 * Current, which is "2.0.1" here.
 */
namespace MelreDor
{
    using System;

    public static class Version
    {
        static readonly System.Version[] History = 
        {
            new System.Version( 1, 0,  0 ),  // base version
            new System.Version( 2, 0,  1 ),  // 2.0
        };

        public static string Current { get { return Version.History[ Version.History.Length - 1 ].ToString(); } }
    }
}
