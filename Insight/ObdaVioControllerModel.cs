using System.Linq;

namespace Insight
{
    /// <summary>
    /// A list of controller models, from the program list used with
    /// the service port, to be compatible wth their diag routines
    /// </summary>
    internal enum ObdavioControllerModel
    {
        /// <summary>
        /// Zero means no model; MAX (0xFFFF) is an upper bound, not a model.
        /// </summary>
        NONE = 0,
        SUBASSY = 1110,
        US4001 = 4001,
        /// <summary>
        /// US4050 is 1111, not 4050. Values are matched by number, so the code is not the model
        /// number.
        /// </summary>
        US4050 = 1111,
        US4010 = 4010,
        US4020 = 4020,
        US4040 = 4040,
        US4060 = 4060,
        MAX = 0xFFFF,
    }
}
