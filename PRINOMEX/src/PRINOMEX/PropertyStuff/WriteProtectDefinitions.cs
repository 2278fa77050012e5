/*
 * Maps each manufacturer type to a flat array of alternating eWriteProtect values and display
 * strings for the WriteProtect combo box. The static table is filled on the first read of Defs,
 * which GetDisplayValuePairs also goes through, so no lookup runs against a null table. The filled
 * keys are None, Obderen2978 and Obderen3880.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    public class WriteProtectDefinitions
    {
        /// <summary>
        /// Static and shared by all callers; it stays null until setupWriteProtectDefinitions first
        /// runs.
        /// </summary>
        private static Dictionary<eMfrType, object[]> _defs;

        /// <summary>
        /// Throws KeyNotFoundException for a manufacturer type with no entry; only Mfr_Pmbus,
        /// Mfr_OBDEREN_2978 and Mfr_OBDEREN_3880 are filled in.
        /// </summary>
        public static object[] GetDisplayValuePairs(eMfrType mfrType)
        {
            // Going through Defs rather than _defs makes sure the table is built before the
            // lookup.
            return Defs[mfrType];
        }

        #region properties
        public static Dictionary<eMfrType, object[]> Defs
        {
            get
            {
                // This runs on every read, but the null check inside lets only the first call
                // build the table.
                setupWriteProtectDefinitions();
                return _defs;
            }
        }
        #endregion

        /// <summary>
        /// Create all of the combo box value arrays for the WriteProtect property
        /// </summary>
        private static void setupWriteProtectDefinitions()
        {
            if (_defs == null)
            {
                #region pmbus
                _defs = new Dictionary<eMfrType, object[]>();
                // The array layout is value, label, value, label. Even indexes hold eWriteProtect
                // values and the next odd index holds that value's text, so four options give
                // length 8. For example, index 2 is
                // DisableAllExceptWriteProtectOperationPageOnOffConfigVoutCommand and index 3 is
                // its 0x20 label.
                _defs.Add(eMfrType.None, new object[] {
                    eWriteProtect.EnableAllWrites, "(0x00) Enable All Writes",
                    eWriteProtect.DisableAllExceptWriteProtectOperationPageOnOffConfigVoutCommand, "(0x20) Disable All Writes Except: WRITE_PROTECT, OPERATION, PAGE, ON_OFF_CONFIG, VOUT_COMMAND",
                    eWriteProtect.DisableAllExceptWriteProtectOperationPage, "(0x40) Disable All Writes Except: WRITE_PROTECT, PAGE, OPERATION, MFR_PAGE_FF_MASK, and CLEAR_FAULTS",
                    eWriteProtect.DisableAllExceptWriteProtect, "(0x80) Disable All Writes Except: WRITE_PROTECT and PAGE"
                });
                #endregion

                #region obderen
                // Same four options, text and ascending order as the None entry.
                _defs.Add(eMfrType.Obderen2978, new object[] {
                    eWriteProtect.EnableAllWrites, "(0x00) Enable All Writes",
                    eWriteProtect.DisableAllExceptWriteProtectOperationPageOnOffConfigVoutCommand, "(0x20) Disable All Writes Except: WRITE_PROTECT, OPERATION, PAGE, ON_OFF_CONFIG, VOUT_COMMAND",
                    eWriteProtect.DisableAllExceptWriteProtectOperationPage, "(0x40) Disable All Writes Except: WRITE_PROTECT, PAGE, OPERATION, MFR_PAGE_FF_MASK, and CLEAR_FAULTS",
                    eWriteProtect.DisableAllExceptWriteProtect, "(0x80) Disable All Writes Except: WRITE_PROTECT and PAGE"
                });
                #endregion

                #region obderen
                // Listed in reverse order, most restrictive first. The 0x40 label here names fewer
                // exempt commands than in the other two entries.
                _defs.Add(eMfrType.Obderen3880, new object[] {
                    eWriteProtect.DisableAllExceptWriteProtect, "(0x80) Disable All Writes Except: WRITE_PROTECT and PAGE",
                    eWriteProtect.DisableAllExceptWriteProtectOperationPage, "(0x40) Disable All Writes Except: WRITE_PROTECT, PAGE, and OPERATION",
                    eWriteProtect.DisableAllExceptWriteProtectOperationPageOnOffConfigVoutCommand, "(0x20) Disable All Writes Except: WRITE_PROTECT, OPERATION, PAGE, ON_OFF_CONFIG, VOUT_COMMAND",
                    eWriteProtect.EnableAllWrites, "(0x00) Enable All Writes"
                });
                #endregion
            }
        }
    }
}
