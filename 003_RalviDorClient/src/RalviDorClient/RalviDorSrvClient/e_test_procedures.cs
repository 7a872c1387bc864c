/*
 * Lists the test procedure kinds, each pinned to a fixed integer from 0 to 7.
 */
namespace SharedRalviDor
{
    public enum e_test_procedures
    {
        p_old = 0,
        p_new = 1,
        p_dopog = 2,
        p_excavator = 3,
        p_crane = 4,
        p_dopog_cistern = 5,
        p_dopog_class1 = 6,
        p_dopog_class7 = 7
    }
}
