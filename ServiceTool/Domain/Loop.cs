using System;

namespace ServiceTool.Domain
{
    /**	\brief  The class provides access to the loop range.
     */

    public class Loop
    {
	    public const int MINIMUM_LOOP = 0;
	    public const int MAXIMUM_LOOP = 99;

	    /** \brief Provides access to the maximum loop.
	    *
	    *   \return The maximum loop as an integer.
	    */

	    public static int GetMax() { return MAXIMUM_LOOP; }

	    /** \brief Provides access to the minimum loop.
	    *
	    *   \return The minimum loop as an integer.
	    */

	    public static int GetMin() { return MINIMUM_LOOP; }

	    /** \brief Provides access to a value suitable for use as a
	    *   default initialiser.
	    *
	    *   \return A value suitable for use as a default initialiser.
	    */

	    public static Object GetInitialValue() { return MINIMUM_LOOP; }

    }
}
