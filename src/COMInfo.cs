/*
 * Finds serial ports through WMI. MulGetHardwareInfo queries every instance of the WMI class named
 * by a HardwareEnum member and keeps the values of one property that contain a (COMn) tag. GetCOM
 * and GetCOMA run it over Win32_PnPEntity device names; GetCOMA returns the port name of the first
 * device whose name contains a given text, and GetComName pulls the tag out of a single string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
namespace StructLibrary
{
    public class COMInfo
    {   
        /// <summary>
        /// Each member name goes verbatim into the query as the WMI class, so names must match WMI
        /// class names exactly.
        /// </summary>
        public enum HardwareEnum 
        {
            // 硬體
            Win32_Processor, // CPU 處理器
            Win32_PhysicalMemory, // 實體記憶體
            Win32_Keyboard, // 鍵盤
            Win32_PointingDevice, // 點輸入設備，包括滑鼠。
            Win32_FloppyDrive, // 軟碟機
            Win32_DiskDrive, // 硬碟機
            Win32_CDROMDrive, // 光碟機
            Win32_BaseBoard, // 主機板
            Win32_BIOS, // BIOS 晶片
            Win32_ParallelPort, // 並列埠
            Win32_SerialPort, // 序列埠
            Win32_SerialPortConfiguration, // 序列埠組態
            Win32_SoundDevice, // 多媒體設置，一般指聲卡。
            Win32_SystemSlot, // 主機板上的插槽 (ISA & PCI & AGP)
            Win32_USBController, // USB 控制器
            Win32_NetworkAdapter, // 網路卡
            Win32_NetworkAdapterConfiguration, // 網路卡組態
            Win32_Printer, // 印表機
            Win32_PrinterConfiguration, // 印表機組態
            Win32_PrintJob, // 列印工作
            Win32_TCPIPPrinterPort, // 列印埠
            Win32_POTSModem, // 傳統的電話數據機
            Win32_POTSModemToSerialPort, // 電話數據機
            Win32_DesktopMonitor, // 桌面監視器類型
            Win32_DisplayConfiguration, // 顯示器組態
            Win32_DisplayControllerConfiguration, // 顯示控制器組態
            Win32_VideoController, // 顯示卡驅動程式
            Win32_VideoSettings, // 顯示卡支援的顯示模式
            Win32_TimeZone, // 目前系統時區
            Win32_SystemDriver, // 安裝在這部電腦的驅動程序
            Win32_DiskPartition, // 依附於這部電腦的實體硬碟區域
            Win32_LogicalDisk, // 電腦系統上的本機儲存裝置
            Win32_LogicalDiskToPartition, // 邏輯磁碟機與硬碟分割區之間的 LogicalDiskToPartition
            Win32_LogicalMemoryConfiguration, // 虛擬記憶體統計資料
            Win32_PageFile, // 電腦的 PageFile 設定
            Win32_PageFileSetting, // Pagefie 的設置
            Win32_BootConfiguration, // 啟動設定統計資料
            Win32_ComputerSystem, // 電腦系統的雜項統計資料
            Win32_OperatingSystem, // 電腦的作業系統類型
            Win32_StartupCommand, // 開機時會執行的指令
            Win32_Service, // 系統服務
            Win32_Group, // Windows NT 系統帳號
            Win32_GroupUser, // 使用者與群組帳號的 GroupUser。這包括了網域使用者與本機網域中已定義的群組、電腦的本機使用者與群組帳號。
            Win32_UserAccount, // 使用者 UserAccount
            Win32_Process, // 運行中的處理程序
            Win32_Thread, // 系統上大量執行的緒
            Win32_Share, // 系統共用的資源
            Win32_NetworkClient, // 已安裝的網路用戶端
            Win32_NetworkProtocol, // 已安裝的網路通訊協定
            Win32_PnPEntity, // PnP 裝置 (Win32_PnPEntity)
        }


        /// <summary>
        /// 獲取指定的硬體信息
        /// </summary>
        /// <param name="hardType">硬體類型</param>
        /// <param name="propKey">硬體屬性Key</param>
        /// <returns></returns>
        public static string[] MulGetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            // Matches a parenthesised COM followed by one or more digits, e.g. (COM12); values
            // without such a tag are skipped, so only port-bearing devices come back.
            Regex regex = new Regex("\\(COM\\d{1,}\\)");
            List<string> strs = new List<string>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From " + hardType))
                {
                    foreach (ManagementBaseObject managementObject in searcher.Get())
                    {
                        if (managementObject != null )
                            if(managementObject.Properties[propKey].Value != null)
                                if (regex.IsMatch(managementObject.Properties[propKey].Value.ToString()) )
                                    //可能会有某些硬件没有当前key，所以加上管理对象不为空和属性
                                strs.Add(managementObject.Properties[propKey].Value.ToString());
                    }
                }
                // An empty array when nothing matches; null comes back only after an exception,
                // which is logged.
                return strs.ToArray();

            }
            catch (Exception ex)
            {
                LocalLoger.Logs.Error("StackTrace", ex.ToString());
            }

            return null;
        }

        

        /// <summary>
        /// Matching ignores case and the first matching device wins. Example: the name USB Serial
        /// Port (COM5) splits at '(' into COM5) and the trailing ')' is trimmed, giving COM5. If
        /// the query returns null the loop throws inside the try, so an empty string is returned.
        /// </summary>
        public static string GetCOMA(string info_key = "Prolific USB-to-Serial Comm Port")
        {
            string com = string.Empty;
            try
            {
                foreach (var info in COMInfo.MulGetHardwareInfo(HardwareEnum.Win32_PnPEntity, "Name"))
                {

                    LocalLoger.Logs.Info("device:" + info);
                    if (info.ToLower().Contains(info_key.ToLower()))
                    {
                        com = info.Split('(')[1].TrimEnd(')');
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLoger.Logs.Error("StackTrace", ex.ToString());
            }
            return com;
        }

        /// <summary>
        /// Only device names carrying a (COMn) tag, or null if the WMI query failed.
        /// </summary>
        public static string[] GetCOM()
        {
            return COMInfo.MulGetHardwareInfo(HardwareEnum.Win32_PnPEntity, "Name");
        }

        /// <summary>
        /// On a match com gets the first tag with its parentheses, e.g. (COM3); otherwise com is
        /// left unchanged and false is returned.
        /// </summary>
        public static bool GetComName(string context , ref string com)
        {
            Regex regex = new Regex("\\(COM\\d{1,}\\)");
            if (regex.IsMatch(context))
            {
                com = regex.Matches(context)[0].ToString();
                return true;
            }
            else
                return false;
        }

    }
}
