/*
 * Fixed display strings for the write-protect choices, each naming the commands that stay
 * writable. Because they are const, the text is copied into each calling assembly when that
 * assembly is compiled.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class WriteProtectDescriptions
    {
        public const string DisableAllExceptWriteProtect =                       "Disable All Writes Except: WRITE_PROTECT and PAGE";
        public const string DisableAllExceptWriteProtectOperationPage =          "Disable All Writes Except: WRITE_PROTECT, PAGE, and OPERATION";
        public const string DisableAllExceptWriteProtectOperationPageOnOffConfigVoutCommand = "Disable All Writes Except: WRITE_PROTECT, OPERATION, PAGE, ON_OFF_CONFIG, VOUT_COMMAND";
        public const string EnableAllWrites =                                    "Enable All Writes";
    }
}
