/*
 * Defines the reasons an advanced operation can fail and the event arguments for that failure,
 * which carry the reason and the user level involved. It also declares three delegate types: one
 * for error notifications and one each for the begin and end of a data update.
 */
using System;

namespace Advanced.Data
{
    #region Enums
    #region AdvancedErrorReason
    public enum AdvancedErrorReason
    {
        InvalidUserLevel,
        Incompatible
    }
    #endregion
    #endregion

    #region EventHandling
    #region AdvancedErrorEventArgs
    public class AdvancedErrorEventArgs
    {
        #region Variables

        #endregion
        #region Properties
        public AdvancedErrorReason Reason
        {
            get;
            set;
        }
        /// <summary>
        /// A byte holding the user level at the time of the error, which matters when Reason is
        /// InvalidUserLevel.
        /// </summary>
        public byte UserLevel
        {
            get;
            set;
        }
        #endregion
        #region Methods

        #endregion
    }
    #endregion

    #region AdvancedErrorEventHandler
    public delegate void AdvancedErrorEventHandler(object sender, AdvancedErrorEventArgs e);
    #endregion

    #region DataUpdateBeginEventHandler
    public delegate void DataUpdateBeginEventHandler(object sender, EventArgs e);
    #endregion

    #region DataUpdateEndEventHandler
    public delegate void DataUpdateEndEventHandler(object sender, EventArgs e);
    #endregion
    #endregion
}
