/*
 * Gives an expert advisor MQL4's function set in .NET. Terminal calls build a CommandTypeId and an
 * argument array and hand them to CommandExecutor. ConnectorService.Construct points
 * CommandExecutor at its own ExecuteCommand, which queues the command for the terminal and blocks
 * the calling thread until a result with the same id is posted. The caller then unboxes
 * ReturnValue or reads OutParameters. Shorter overloads fill MQL4's defaults and forward to those
 * calls, while arrays, conversions, strings, time parts, maths and error texts are computed here
 * without a round trip. CommandExecutor must be assigned before any terminal call, including reads
 * of the series arrays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BravaTro.Arrays;

namespace BravaTro
{
    /// <summary>
    /// The terminal's functions for an expert advisor. An expert derives from this class (and is
    /// then its own Api) or gets one. Members marked [OperationContract] in IMqlApi run in the
    /// terminal: each sends the command of its name through the executor ConnectorService hands
    /// in. The other members are computed here with MQL4's behaviour.
    /// </summary>
    public class MqlApi : IExpertAdvisor, IMqlApi
    {
        /// <summary>
        /// EMPTY is passed where MQL4 takes -1 for "not given": the default style, width, window,
        /// object type and screenshot arguments of the short overloads below. WHOLE_ARRAY is the
        /// count 0 that iHighest and iLowest get when no count is given.
        /// </summary>
        private const int EMPTY = -1;
        private const int WHOLE_ARRAY = 0;
        private const int MODE_TRADES = 0;
        /// <summary>
        /// Byte sizes used as the default size argument. FileReadDouble and FileWriteDouble send 8,
        /// and FileReadInteger and FileWriteInteger send 4, the widths of an MQL4 double and int.
        /// </summary>
        private const int DOUBLE_VALUE = 8;
        private const int LONG_VALUE = 4;
        /// <summary>
        /// Bit flags combined with | for TimeToStr's mode, so they must stay distinct powers of
        /// two. The default TIME_DATE | TIME_MINUTES is 3, and TIME_DATE | TIME_SECONDS, used by
        /// StringConcatenate, is 5.
        /// </summary>
        private const int TIME_DATE = 1;
        private const int TIME_MINUTES = 2;
        private const int TIME_SECONDS = 4;
        /// <summary>
        /// Series selectors: each PredefinedVarMqlArray in the constructor is built with one of
        /// these values next to its series name.
        /// </summary>
        private const int MODE_OPEN = 0;
        private const int MODE_LOW = 1;
        private const int MODE_HIGH = 2;
        private const int MODE_CLOSE = 3;
        private const int MODE_VOLUME = 4;
        private const int MODE_TIME = 5;
        /// <summary>
        /// CLR_NONE is Color.Empty. ColorToInteger turns it into -1, while the terminal calls that
        /// take a Color put the Color struct itself into the command.
        /// </summary>
        private static readonly Color CLR_NONE = Color.Empty;

        /// <summary>
        /// Each series array gets the private ExecuteCommand method as its executor, not the
        /// CommandExecutor value, which is still null here. ExecuteCommand reads CommandExecutor on
        /// every call, so the arrays work once ConnectorService.Construct has assigned it, even
        /// though they were built before.
        /// </summary>
        public MqlApi()
        {
            Open = new PredefinedVarMqlArray<double>(ExecuteCommand, "Open", MODE_OPEN);
            Low = new PredefinedVarMqlArray<double>(ExecuteCommand, "Low", MODE_LOW);
            High = new PredefinedVarMqlArray<double>(ExecuteCommand, "High", MODE_HIGH);
            Close = new PredefinedVarMqlArray<double>(ExecuteCommand, "Close", MODE_CLOSE);
            Volume = new PredefinedVarMqlArray<double>(ExecuteCommand, "Volume", MODE_VOLUME);
            Time = new PredefinedVarMqlArray<DateTime>(ExecuteCommand, "Time", MODE_TIME);
        }

        /// <summary>
        /// Runs a command in the terminal and returns its result; set by ConnectorService.
        /// </summary>
        internal Func<CommandTypeId, object[], CommandResult> CommandExecutor { get; set; }

        /// <summary>
        /// Invokes whatever CommandExecutor holds at the moment of the call; invoking it while it
        /// is still null throws NullReferenceException. With ConnectorService the call returns only
        /// after the terminal has posted the matching result, so every terminal function holds its
        /// thread for one round trip.
        /// </summary>
        private CommandResult ExecuteCommand(CommandTypeId typeId, object[] parameters)
        {
            return CommandExecutor(typeId, parameters);
        }

        /// <summary>
        /// Returns the whole CommandResult. The void terminal functions ignore it but still wait
        /// for the terminal's answer, and the out-parameter functions need it to read OutParameters
        /// as well as ReturnValue.
        /// </summary>
        private CommandResult Execute(CommandTypeId typeId, params object[] parameters)
        {
            return ExecuteCommand(typeId, parameters);
        }

        /// <summary>
        /// This is an unboxing cast, so T must be exactly the boxed type of ReturnValue: a boxed
        /// int answered for a long call throws InvalidCastException rather than widening. A null
        /// ReturnValue becomes null for string and throws NullReferenceException for value types
        /// such as int or double.
        /// </summary>
        private T Execute<T>(CommandTypeId typeId, params object[] parameters)
        {
            return (T)ExecuteCommand(typeId, parameters).ReturnValue;
        }

        // --- IExpertAdvisor

        public IMqlApi Api { get; set; }

        /// <summary>
        /// When the expert does not override them, init, deinit and start return 0.
        /// ConnectorService.OnInit, OnDeinit and OnStart run them on a fresh background thread and
        /// send the value back as the only item of a ReturnFromExpertAction command.
        /// </summary>
        public virtual int init()
        {
            return 0;
        }

        public virtual int deinit()
        {
            return 0;
        }

        public virtual int start()
        {
            return 0;
        }

        // --- Series arrays

        public IMqlArray<double> Open { get; private set; }
        public IMqlArray<double> Low { get; private set; }
        public IMqlArray<double> High { get; private set; }
        public IMqlArray<double> Close { get; private set; }
        public IMqlArray<double> Volume { get; private set; }
        public IMqlArray<DateTime> Time { get; private set; }

        // --- Terminal functions

        public double Ask { get { return Execute<double>(CommandTypeId.Ask); } }
        /// <summary>
        /// Ask, Bars, Bid, Digits and Point are properties, but each read is a separate command and
        /// wait. A loop that uses one of them several times makes as many round trips unless it
        /// copies the value into a local first.
        /// </summary>
        public int Bars { get { return Execute<int>(CommandTypeId.Bars); } }
        public double Bid { get { return Execute<double>(CommandTypeId.Bid); } }
        public int Digits { get { return Execute<int>(CommandTypeId.Digits); } }
        public double Point { get { return Execute<double>(CommandTypeId.Point); } }
        /// <summary>
        /// From here on, most members send the command whose CommandTypeId has their own name. The
        /// arguments travel as a positional object array in declaration order, so reordering or
        /// adding parameters here changes what the terminal receives.
        /// </summary>
        public double AccountBalance() => Execute<double>(CommandTypeId.AccountBalance);
        public double AccountCredit() => Execute<double>(CommandTypeId.AccountCredit);
        public string AccountCompany() => Execute<string>(CommandTypeId.AccountCompany);
        public string AccountCurrency() => Execute<string>(CommandTypeId.AccountCurrency);
        public double AccountEquity() => Execute<double>(CommandTypeId.AccountEquity);
        public double AccountFreeMargin() => Execute<double>(CommandTypeId.AccountFreeMargin);
        public double AccountFreeMarginCheck(string symbol, int cmd, double volume) =>
            Execute<double>(CommandTypeId.AccountFreeMarginCheck, symbol, cmd, volume);
        public double AccountFreeMarginMode() => Execute<double>(CommandTypeId.AccountFreeMarginMode);
        public int AccountLeverage() => Execute<int>(CommandTypeId.AccountLeverage);
        public double AccountMargin() => Execute<double>(CommandTypeId.AccountMargin);
        public string AccountName() => Execute<string>(CommandTypeId.AccountName);
        public int AccountNumber() => Execute<int>(CommandTypeId.AccountNumber);
        public double AccountProfit() => Execute<double>(CommandTypeId.AccountProfit);
        public string AccountServer() => Execute<string>(CommandTypeId.AccountServer);
        public int AccountStopoutLevel() => Execute<int>(CommandTypeId.AccountStopoutLevel);
        public int AccountStopoutMode() => Execute<int>(CommandTypeId.AccountStopoutMode);
        public double AccountInfoDouble(int property_id) =>
            Execute<double>(CommandTypeId.AccountInfoDouble, property_id);
        public long AccountInfoInteger(int property_id) => Execute<long>(CommandTypeId.AccountInfoInteger, property_id);
        public string AccountInfoString(int property_id) =>
            Execute<string>(CommandTypeId.AccountInfoString, property_id);
        /// <summary>
        /// The code comes from the terminal; ErrorDescription below turns it into text locally, and
        /// ResetLastError and SetUserError also go to the terminal.
        /// </summary>
        public int GetLastError() => Execute<int>(CommandTypeId.GetLastError);
        public bool IsConnected() => Execute<bool>(CommandTypeId.IsConnected);
        public bool IsDemo() => Execute<bool>(CommandTypeId.IsDemo);
        public bool IsDllsAllowed() => Execute<bool>(CommandTypeId.IsDllsAllowed);
        public bool IsExpertEnabled() => Execute<bool>(CommandTypeId.IsExpertEnabled);
        public bool IsLibrariesAllowed() => Execute<bool>(CommandTypeId.IsLibrariesAllowed);
        public bool IsOptimization() => Execute<bool>(CommandTypeId.IsOptimization);
        public bool IsStopped() => Execute<bool>(CommandTypeId.IsStopped);
        public bool IsTesting() => Execute<bool>(CommandTypeId.IsTesting);
        public bool IsTradeAllowed() => Execute<bool>(CommandTypeId.IsTradeAllowed);
        public bool IsTradeContextBusy() => Execute<bool>(CommandTypeId.IsTradeContextBusy);
        public bool IsVisualMode() => Execute<bool>(CommandTypeId.IsVisualMode);
        public int UninitializeReason() => Execute<int>(CommandTypeId.UninitializeReason);
        public int MQLInfoInteger(int property_id) => Execute<int>(CommandTypeId.MQLInfoInteger, property_id);
        public string MQLInfoString(int property_id) => Execute<string>(CommandTypeId.MQLInfoString, property_id);
        public int TerminalInfoInteger(int property_id) => Execute<int>(CommandTypeId.TerminalInfoInteger, property_id);
        public double TerminalInfoDouble(int property_id) =>
            Execute<double>(CommandTypeId.TerminalInfoDouble, property_id);
        public string TerminalInfoString(int property_id) =>
            Execute<string>(CommandTypeId.TerminalInfoString, property_id);
        public string TerminalCompany() => Execute<string>(CommandTypeId.TerminalCompany);
        public string TerminalName() => Execute<string>(CommandTypeId.TerminalName);
        public string TerminalPath() => Execute<string>(CommandTypeId.TerminalPath);
        /// <summary>
        /// Alert, Comment and Print with a single string come here and send it unchanged. Calls
        /// with several arguments, or with one non-string argument such as Print(5), resolve to the
        /// params overloads further down, which first join the values with StringConcatenate.
        /// </summary>
        public void Alert(string message) => Execute(CommandTypeId.Alert, message);
        public void Comment(string message) => Execute(CommandTypeId.Comment, message);
        public int GetTickCount() => Execute<int>(CommandTypeId.GetTickCount);
        /// <summary>
        /// The count is unboxed as UInt64, so the terminal's answer must be boxed as that exact
        /// type.
        /// </summary>
        public UInt64 GetMicrosecondCount() => Execute<UInt64>(CommandTypeId.GetMicrosecondCount);
        /// <summary>
        /// The full form; the shorter overloads below send a null caption and flags 0.
        /// </summary>
        public int MessageBox(string text, string caption, int flags) =>
            Execute<int>(CommandTypeId.MessageBox, text, caption, flags);
        public void PlaySound(string filename) => Execute(CommandTypeId.PlaySound, filename);
        public void Print(string message) => Execute(CommandTypeId.Print, message);
        public bool ResourceCreate(string resource_name, string path) =>
            Execute<bool>(CommandTypeId.ResourceCreate, resource_name, path);
        public bool ResourceFree(string resource_name) => Execute<bool>(CommandTypeId.ResourceFree, resource_name);
        public bool ResourceSave(string resource_name, string file_name) =>
            Execute<bool>(CommandTypeId.ResourceSave, resource_name, file_name);
        public bool SendFTP(string filename, string ftp_path) =>
            Execute<bool>(CommandTypeId.SendFTP, filename, ftp_path);
        public void SendMail(string subject, string some_text) => Execute(CommandTypeId.SendMail, subject, some_text);
        public bool SendNotification(string message) => Execute<bool>(CommandTypeId.SendNotification, message);
        public void ExpertRemove() => Execute(CommandTypeId.ExpertRemove);
        public int PeriodSeconds(int period = 0) => Execute<int>(CommandTypeId.PeriodSeconds, period);
        public void ResetLastError() => Execute(CommandTypeId.ResetLastError);
        public void SetUserError(int user_error) => Execute(CommandTypeId.SetUserError, user_error);
        public bool TerminalClose(int ret_code) => Execute<bool>(CommandTypeId.TerminalClose, ret_code);
        public double TesterStatistics(int statistic_id) =>
            Execute<double>(CommandTypeId.TesterStatistics, statistic_id);
        /// <summary>
        /// These indicator setup calls return nothing, yet each still waits for the terminal's
        /// answer through Execute.
        /// </summary>
        public void IndicatorBuffers(int count) => Execute(CommandTypeId.IndicatorBuffers, count);
        public int IndicatorCounted() => Execute<int>(CommandTypeId.IndicatorCounted);
        public void IndicatorDigits(int digits) => Execute(CommandTypeId.IndicatorDigits, digits);
        public void IndicatorShortName(string name) => Execute(CommandTypeId.IndicatorShortName, name);
        public void SetIndexArrow(int index, int code) => Execute(CommandTypeId.SetIndexArrow, index, code);
        public void SetIndexDrawBegin(int index, int begin) => Execute(CommandTypeId.SetIndexDrawBegin, index, begin);
        public void SetIndexEmptyValue(int index, double value) =>
            Execute(CommandTypeId.SetIndexEmptyValue, index, value);
        public void SetIndexLabel(int index, string text) => Execute(CommandTypeId.SetIndexLabel, index, text);
        public void SetIndexShift(int index, int shift) => Execute(CommandTypeId.SetIndexShift, index, shift);
        /// <summary>
        /// The Color struct itself goes into the parameter array here, as it does for
        /// SetLevelStyle, ObjectSetText and the order functions. Only ObjectSet, FileWriteArray and
        /// iCustom turn colours into MQL4 integers first, through ColorToInteger.
        /// </summary>
        public void SetIndexStyle(int index, int type, int style, int width, Color clr) =>
            Execute(CommandTypeId.SetIndexStyle, index, type, style, width, clr);
        public void SetLevelStyle(int draw_style, int line_width, Color clr) =>
            Execute(CommandTypeId.SetLevelStyle, draw_style, line_width, clr);
        public void SetLevelValue(int level, double value) => Execute(CommandTypeId.SetLevelValue, level, value);
        public bool IndicatorSetDouble(int prop_id, int prop_modifier, double prop_value) =>
            Execute<bool>(CommandTypeId.IndicatorSetDouble, prop_id, prop_modifier, prop_value);
        public bool IndicatorSetInteger(int prop_id, int prop_modifier, int prop_value) =>
            Execute<bool>(CommandTypeId.IndicatorSetInteger, prop_id, prop_modifier, prop_value);
        public bool IndicatorSetString(int prop_id, int prop_modifier, string prop_value) =>
            Execute<bool>(CommandTypeId.IndicatorSetString, prop_id, prop_modifier, prop_value);
        /// <summary>
        /// Day through Year, and TimeCurrent, TimeLocal and TimeGMT, ask the terminal about its
        /// clock, with times unboxed as DateTime. TimeDay to TimeYear further down read the parts
        /// of a given DateTime locally instead.
        /// </summary>
        public int Day() => Execute<int>(CommandTypeId.Day);
        public int DayOfWeek() => Execute<int>(CommandTypeId.DayOfWeek);
        public int DayOfYear() => Execute<int>(CommandTypeId.DayOfYear);
        public int Hour() => Execute<int>(CommandTypeId.Hour);
        public int Minute() => Execute<int>(CommandTypeId.Minute);
        public int Month() => Execute<int>(CommandTypeId.Month);
        public int Seconds() => Execute<int>(CommandTypeId.Seconds);
        public DateTime TimeCurrent() => Execute<DateTime>(CommandTypeId.TimeCurrent);
        public DateTime TimeLocal() => Execute<DateTime>(CommandTypeId.TimeLocal);
        public int Year() => Execute<int>(CommandTypeId.Year);
        public DateTime TimeGMT() => Execute<DateTime>(CommandTypeId.TimeGMT);
        public int TimeDaylightSavings() => Execute<int>(CommandTypeId.TimeDaylightSavings);
        public int TimeGMTOffset() => Execute<int>(CommandTypeId.TimeGMTOffset);
        /// <summary>
        /// File functions pass the handle integer that FileOpen or FileOpenHistory returned.
        /// Nothing here checks it, so an invalid handle is reported only by the terminal.
        /// </summary>
        public void FileClose(int handle) => Execute(CommandTypeId.FileClose, handle);
        public void FileDelete(string filename) => Execute(CommandTypeId.FileDelete, filename);
        public void FileFlush(int handle) => Execute(CommandTypeId.FileFlush, handle);
        public bool FileIsEnding(int handle) => Execute<bool>(CommandTypeId.FileIsEnding, handle);
        public bool FileIsLineEnding(int handle) => Execute<bool>(CommandTypeId.FileIsLineEnding, handle);
        /// <summary>
        /// delimiter is an int; the two-argument overload sends ';', which converts to its
        /// character code 59.
        /// </summary>
        public int FileOpen(string filename, int mode, int delimiter) =>
            Execute<int>(CommandTypeId.FileOpen, filename, mode, delimiter);
        public int FileOpenHistory(string filename, int mode, int delimiter) =>
            Execute<int>(CommandTypeId.FileOpenHistory, filename, mode, delimiter);
        /// <summary>
        /// size is the byte width to read; the one-argument overload sends DOUBLE_VALUE, 8.
        /// </summary>
        public double FileReadDouble(int handle, int size) =>
            Execute<double>(CommandTypeId.FileReadDouble, handle, size);
        public int FileReadInteger(int handle, int size) => Execute<int>(CommandTypeId.FileReadInteger, handle, size);
        public double FileReadNumber(int handle) => Execute<double>(CommandTypeId.FileReadNumber, handle);
        public string FileReadString(int handle, int length) =>
            Execute<string>(CommandTypeId.FileReadString, handle, length);
        public bool FileReadBool(int file_handle) => Execute<bool>(CommandTypeId.FileReadBool, file_handle);
        public DateTime FileReadDatetime(int file_handle) =>
            Execute<DateTime>(CommandTypeId.FileReadDatetime, file_handle);
        public float FileReadFloat(int file_handle) => Execute<float>(CommandTypeId.FileReadFloat, file_handle);
        public Int64 FileReadLong(int file_handle) => Execute<Int64>(CommandTypeId.FileReadLong, file_handle);
        public bool FileSeek(int handle, int offset, int origin) =>
            Execute<bool>(CommandTypeId.FileSeek, handle, offset, origin);
        public int FileSize(int handle) => Execute<int>(CommandTypeId.FileSize, handle);
        public int FileTell(int handle) => Execute<int>(CommandTypeId.FileTell, handle);
        /// <summary>
        /// The whole array goes into the parameter array, with start and count beside it to pick
        /// the range.
        /// </summary>
        public int FileWriteArrayOfDouble(int handle, double[] array, int start, int count) =>
            Execute<int>(CommandTypeId.FileWriteArrayOfDouble, handle, array, start, count);
        public int FileWriteArrayOfInteger(int handle, int[] array, int start, int count) =>
            Execute<int>(CommandTypeId.FileWriteArrayOfInteger, handle, array, start, count);
        public int FileWriteDouble(int handle, double value, int size) =>
            Execute<int>(CommandTypeId.FileWriteDouble, handle, value, size);
        public int FileWriteInteger(int handle, int value, int size) =>
            Execute<int>(CommandTypeId.FileWriteInteger, handle, value, size);
        public int FileWriteString(int handle, string value, int length) =>
            Execute<int>(CommandTypeId.FileWriteString, handle, value, length);
        public int FileWriteFloat(int file_handle, float value) =>
            Execute<int>(CommandTypeId.FileWriteFloat, file_handle, value);
        public int FileWriteLong(int file_handle, Int64 value) =>
            Execute<int>(CommandTypeId.FileWriteLong, file_handle, value);
        /// <summary>
        /// common_folder defaults to false and is sent as a bool, while FileIsExist and the folder
        /// functions send an int common_flag that defaults to 0.
        /// </summary>
        public Int64 FileGetInteger(string file_name, int property_id, bool common_folder = false) =>
            Execute<Int64>(CommandTypeId.FileGetInteger, file_name, property_id, common_folder);
        public Int64 FileGetIntegerByHandle(int file_handle, int property_id) =>
            Execute<Int64>(CommandTypeId.FileGetIntegerByHandle, file_handle, property_id);
        public bool FileIsExist(string file_name, int common_flag = 0) =>
            Execute<bool>(CommandTypeId.FileIsExist, file_name, common_flag);
        /// <summary>
        /// The argument order follows MQL4: source name, its common flag, destination name, then
        /// mode flags.
        /// </summary>
        public bool FileCopy(String src_file_name, int common_flag, String dst_file_name, int mode_flags) =>
            Execute<bool>(CommandTypeId.FileCopy, src_file_name, common_flag, dst_file_name, mode_flags);
        public bool FileMove(String src_file_name, int common_flag, String dst_file_name, int mode_flags) =>
            Execute<bool>(CommandTypeId.FileMove, src_file_name, common_flag, dst_file_name, mode_flags);
        public bool FolderCreate(string folder_name, int common_flag = 0) =>
            Execute<bool>(CommandTypeId.FolderCreate, folder_name, common_flag);
        public bool FolderDelete(string folder_name, int common_flag = 0) =>
            Execute<bool>(CommandTypeId.FolderDelete, folder_name, common_flag);
        public bool FolderClean(string folder_name, int common_flag = 0) =>
            Execute<bool>(CommandTypeId.FolderClean, folder_name, common_flag);
        public bool GlobalVariableCheck(string name) => Execute<bool>(CommandTypeId.GlobalVariableCheck, name);
        public bool GlobalVariableDel(string name) => Execute<bool>(CommandTypeId.GlobalVariableDel, name);
        public double GlobalVariableGet(string name) => Execute<double>(CommandTypeId.GlobalVariableGet, name);
        public string GlobalVariableName(int index) => Execute<string>(CommandTypeId.GlobalVariableName, index);
        /// <summary>
        /// The time the terminal gives for the set comes back unboxed as DateTime.
        /// </summary>
        public DateTime GlobalVariableSet(string name, double value) =>
            Execute<DateTime>(CommandTypeId.GlobalVariableSet, name, value);
        public bool GlobalVariableSetOnCondition(string name, double value, double check_value) =>
            Execute<bool>(CommandTypeId.GlobalVariableSetOnCondition, name, value, check_value);
        public int GlobalVariablesDeleteAll(string prefix_name) =>
            Execute<int>(CommandTypeId.GlobalVariablesDeleteAll, prefix_name);
        public int GlobalVariablesTotal() => Execute<int>(CommandTypeId.GlobalVariablesTotal);
        public DateTime GlobalVariableTime(string name) => Execute<DateTime>(CommandTypeId.GlobalVariableTime, name);
        public void GlobalVariablesFlush() => Execute(CommandTypeId.GlobalVariablesFlush);
        public bool GlobalVariableTemp(string name) => Execute<bool>(CommandTypeId.GlobalVariableTemp, name);
        public int MathRand() => Execute<int>(CommandTypeId.MathRand);
        public void MathSrand(int seed) => Execute(CommandTypeId.MathSrand, seed);
        /// <summary>
        /// This is the full form with three time/price anchor points; the shorter overloads below
        /// fill the unused ones with DateTime.MinValue and 0.
        /// </summary>
        public bool ObjectCreate(string name, int type, int window, DateTime time1, double price1, DateTime time2, double price2, DateTime time3, double price3) =>
            Execute<bool>(CommandTypeId.ObjectCreate, name, type, window, time1, price1, time2, price2, time3, price3);
        public bool ObjectDelete(string name) => Execute<bool>(CommandTypeId.ObjectDelete, name);
        public string ObjectDescription(string name) => Execute<string>(CommandTypeId.ObjectDescription, name);
        public int ObjectFind(string name) => Execute<int>(CommandTypeId.ObjectFind, name);
        public double ObjectGet(string name, int index) => Execute<double>(CommandTypeId.ObjectGet, name, index);
        public string ObjectGetFiboDescription(string name, int index) =>
            Execute<string>(CommandTypeId.ObjectGetFiboDescription, name, index);
        public int ObjectGetShiftByValue(string name, double value) =>
            Execute<int>(CommandTypeId.ObjectGetShiftByValue, name, value);
        public double ObjectGetValueByShift(string name, int shift) =>
            Execute<double>(CommandTypeId.ObjectGetValueByShift, name, shift);
        public bool ObjectMove(string name, int point, DateTime time1, double price1) =>
            Execute<bool>(CommandTypeId.ObjectMove, name, point, time1, price1);
        public string ObjectName(int index) => Execute<string>(CommandTypeId.ObjectName, index);
        public bool ObjectSet(string name, int index, double value) =>
            Execute<bool>(CommandTypeId.ObjectSet, name, index, value);
        public bool ObjectSetFiboDescription(string name, int index, string text) =>
            Execute<bool>(CommandTypeId.ObjectSetFiboDescription, name, index, text);
        public bool ObjectSetText(string name, string text, int font_size, string font, Color text_color) =>
            Execute<bool>(CommandTypeId.ObjectSetText, name, text, font_size, font, text_color);
        public int ObjectType(string name) => Execute<int>(CommandTypeId.ObjectType, name);
        public int ObjectsDeleteAll(int window, int type) => Execute<int>(CommandTypeId.ObjectsDeleteAll, window, type);
        public int ObjectsTotal(int type) => Execute<int>(CommandTypeId.ObjectsTotal, type);
        public DateTime ObjectGetTimeByValue(string object_name, double value, int line_id = 0) =>
            Execute<DateTime>(CommandTypeId.ObjectGetTimeByValue, object_name, value, line_id);
        public double ObjectGetValueByTime(long chart_id, string object_name, DateTime time, int line_id = 0) =>
            Execute<double>(CommandTypeId.ObjectGetValueByTime, chart_id, object_name, time, line_id);
        public double ObjectGetDouble(Int64 chart_id, string object_name, int prop_id, int prop_modifier = 0) =>
            Execute<double>(CommandTypeId.ObjectGetDouble, chart_id, object_name, prop_id, prop_modifier);
        public Int64 ObjectGetInteger(Int64 chart_id, string object_name, int prop_id, int prop_modifier = 0) =>
            Execute<Int64>(CommandTypeId.ObjectGetInteger, chart_id, object_name, prop_id, prop_modifier);
        public String ObjectGetString(Int64 chart_id, string object_name, int prop_id, int prop_modifier = 0) =>
            Execute<String>(CommandTypeId.ObjectGetString, chart_id, object_name, prop_id, prop_modifier);
        public bool ObjectSetDouble(Int64 chart_id, String object_name, int prop_id, int prop_modifier, double prop_value) =>
            Execute<bool>(CommandTypeId.ObjectSetDouble, chart_id, object_name, prop_id, prop_modifier, prop_value);
        public bool ObjectSetInteger(Int64 chart_id, String object_name, int prop_id, int prop_modifier, Int64 prop_value) =>
            Execute<bool>(CommandTypeId.ObjectSetInteger, chart_id, object_name, prop_id, prop_modifier, prop_value);
        public bool ObjectSetString(Int64 chart_id, String object_name, int prop_id, int prop_modifier, String prop_value) =>
            Execute<bool>(CommandTypeId.ObjectSetString, chart_id, object_name, prop_id, prop_modifier, prop_value);
        public bool TextSetFont(string name, int size, int flags = 0, int orientation = 0) =>
            Execute<bool>(CommandTypeId.TextSetFont, name, size, flags, orientation);
        /// <summary>
        /// Indicator calls take the symbol and timeframe first and the bar shift last. A null
        /// symbol, MQL's NULL, goes into the command as null.
        /// </summary>
        public double iAC(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iAC, symbol, timeframe, shift);
        public double iAD(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iAD, symbol, timeframe, shift);
        public double iADX(string symbol, int timeframe, int period, int applied_price, int mode, int shift) =>
            Execute<double>(CommandTypeId.iADX, symbol, timeframe, period, applied_price, mode, shift);
        public double iAO(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iAO, symbol, timeframe, shift);
        public double iATR(string symbol, int timeframe, int period, int shift) =>
            Execute<double>(CommandTypeId.iATR, symbol, timeframe, period, shift);
        public double iAlligator(string symbol, int timeframe, int jaw_period, int jaw_shift, int teeth_period, int teeth_shift, int lips_period, int lips_shift, int ma_method, int applied_price, int mode, int shift) =>
            Execute<double>(CommandTypeId.iAlligator, symbol, timeframe, jaw_period, jaw_shift, teeth_period, teeth_shift, lips_period, lips_shift, ma_method, applied_price, mode, shift);
        public double iBWMFI(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iBWMFI, symbol, timeframe, shift);
        public double iBands(string symbol, int timeframe, int period, double deviation, int bands_shift, int applied_price, int mode, int shift) =>
            Execute<double>(CommandTypeId.iBands, symbol, timeframe, period, deviation, bands_shift, applied_price, mode, shift);
        /// <summary>
        /// The OnArray variants send the .NET array itself as the first parameter, followed by
        /// total, period and the other settings.
        /// </summary>
        public double iBandsOnArray(double[] array, int total, int period, double deviation, int bands_shift, int mode, int shift) =>
            Execute<double>(CommandTypeId.iBandsOnArray, array, total, period, deviation, bands_shift, mode, shift);
        public double iBearsPower(string symbol, int timeframe, int period, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iBearsPower, symbol, timeframe, period, applied_price, shift);
        public double iBullsPower(string symbol, int timeframe, int period, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iBullsPower, symbol, timeframe, period, applied_price, shift);
        public double iCCI(string symbol, int timeframe, int period, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iCCI, symbol, timeframe, period, applied_price, shift);
        public double iCCIOnArray(double[] array, int total, int period, int shift) =>
            Execute<double>(CommandTypeId.iCCIOnArray, array, total, period, shift);
        /// <summary>
        /// This is iCustom without indicator inputs. Each ...With...Parameter form carries one
        /// input and is reached through the typed iCustom overloads further down.
        /// </summary>
        public double iCustom(string symbol, int timeframe, string name, int mode, int shift) =>
            Execute<double>(CommandTypeId.iCustom, symbol, timeframe, name, mode, shift);
        public double iCustomWithIntegerParameter(string symbol, int timeframe, string name, int param, int mode, int shift) =>
            Execute<double>(CommandTypeId.iCustomWithIntegerParameter, symbol, timeframe, name, param, mode, shift);
        public double iCustomWithStringParameter(string symbol, int timeframe, string name, string param, int mode, int shift) =>
            Execute<double>(CommandTypeId.iCustomWithStringParameter, symbol, timeframe, name, param, mode, shift);
        public double iCustomWithDoubleParameter(string symbol, int timeframe, string name, double param, int mode, int shift) =>
            Execute<double>(CommandTypeId.iCustomWithDoubleParameter, symbol, timeframe, name, param, mode, shift);
        public double iCustomWithDateTimeParameter(string symbol, int timeframe, string name, DateTime param, int mode, int shift) =>
            Execute<double>(CommandTypeId.iCustomWithDateTimeParameter, symbol, timeframe, name, param, mode, shift);
        public double iDeMarker(string symbol, int timeframe, int period, int shift) =>
            Execute<double>(CommandTypeId.iDeMarker, symbol, timeframe, period, shift);
        public double iEnvelopes(string symbol, int timeframe, int ma_period, int ma_method, int ma_shift, int applied_price, double deviation, int mode, int shift) =>
            Execute<double>(CommandTypeId.iEnvelopes, symbol, timeframe, ma_period, ma_method, ma_shift, applied_price, deviation, mode, shift);
        public double iEnvelopesOnArray(double[] array, int total, int ma_period, int ma_method, int ma_shift, double deviation, int mode, int shift) =>
            Execute<double>(CommandTypeId.iEnvelopesOnArray, array, total, ma_period, ma_method, ma_shift, deviation, mode, shift);
        public double iForce(string symbol, int timeframe, int period, int ma_method, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iForce, symbol, timeframe, period, ma_method, applied_price, shift);
        public double iFractals(string symbol, int timeframe, int mode, int shift) =>
            Execute<double>(CommandTypeId.iFractals, symbol, timeframe, mode, shift);
        public double iGator(string symbol, int timeframe, int jaw_period, int jaw_shift, int teeth_period, int teeth_shift, int lips_period, int lips_shift, int ma_method, int applied_price, int mode, int shift) =>
            Execute<double>(CommandTypeId.iGator, symbol, timeframe, jaw_period, jaw_shift, teeth_period, teeth_shift, lips_period, lips_shift, ma_method, applied_price, mode, shift);
        public double iIchimoku(string symbol, int timeframe, int tenkan_sen, int kijun_sen, int senkou_span_b, int mode, int shift) =>
            Execute<double>(CommandTypeId.iIchimoku, symbol, timeframe, tenkan_sen, kijun_sen, senkou_span_b, mode, shift);
        public double iMA(string symbol, int timeframe, int period, int ma_shift, int ma_method, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iMA, symbol, timeframe, period, ma_shift, ma_method, applied_price, shift);
        public double iMACD(string symbol, int timeframe, int fast_ema_period, int slow_ema_period, int signal_period, int applied_price, int mode, int shift) =>
            Execute<double>(CommandTypeId.iMACD, symbol, timeframe, fast_ema_period, slow_ema_period, signal_period, applied_price, mode, shift);
        public double iMAOnArray(double[] array, int total, int period, int ma_shift, int ma_method, int shift) =>
            Execute<double>(CommandTypeId.iMAOnArray, array, total, period, ma_shift, ma_method, shift);
        public double iMFI(string symbol, int timeframe, int period, int shift) =>
            Execute<double>(CommandTypeId.iMFI, symbol, timeframe, period, shift);
        public double iMomentum(string symbol, int timeframe, int period, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iMomentum, symbol, timeframe, period, applied_price, shift);
        public double iMomentumOnArray(double[] array, int total, int period, int shift) =>
            Execute<double>(CommandTypeId.iMomentumOnArray, array, total, period, shift);
        public double iOBV(string symbol, int timeframe, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iOBV, symbol, timeframe, applied_price, shift);
        public double iOsMA(string symbol, int timeframe, int fast_ema_period, int slow_ema_period, int signal_period, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iOsMA, symbol, timeframe, fast_ema_period, slow_ema_period, signal_period, applied_price, shift);
        public double iRSI(string symbol, int timeframe, int period, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iRSI, symbol, timeframe, period, applied_price, shift);
        public double iRSIOnArray(double[] array, int total, int period, int shift) =>
            Execute<double>(CommandTypeId.iRSIOnArray, array, total, period, shift);
        public double iRVI(string symbol, int timeframe, int period, int mode, int shift) =>
            Execute<double>(CommandTypeId.iRVI, symbol, timeframe, period, mode, shift);
        public double iSAR(string symbol, int timeframe, double step, double maximum, int shift) =>
            Execute<double>(CommandTypeId.iSAR, symbol, timeframe, step, maximum, shift);
        public double iStdDev(string symbol, int timeframe, int ma_period, int ma_shift, int ma_method, int applied_price, int shift) =>
            Execute<double>(CommandTypeId.iStdDev, symbol, timeframe, ma_period, ma_shift, ma_method, applied_price, shift);
        public double iStdDevOnArray(double[] array, int total, int ma_period, int ma_shift, int ma_method, int shift) =>
            Execute<double>(CommandTypeId.iStdDevOnArray, array, total, ma_period, ma_shift, ma_method, shift);
        public double iStochastic(string symbol, int timeframe, int kperiod, int dperiod, int slowing, int method, int price_field, int mode, int shift) =>
            Execute<double>(CommandTypeId.iStochastic, symbol, timeframe, kperiod, dperiod, slowing, method, price_field, mode, shift);
        public double iWPR(string symbol, int timeframe, int period, int shift) =>
            Execute<double>(CommandTypeId.iWPR, symbol, timeframe, period, shift);
        /// <summary>
        /// exact is sent as a bool; the three-argument overload below passes false.
        /// </summary>
        public int iBarShift(string symbol, int timeframe, DateTime time, bool exact) =>
            Execute<int>(CommandTypeId.iBarShift, symbol, timeframe, time, exact);
        public int BarsInInterval(string symbol, int timeframe, DateTime start_time, DateTime stop_time) =>
            Execute<int>(CommandTypeId.BarsInInterval, symbol, timeframe, start_time, stop_time);
        public int iBars(string symbol, int timeframe) => Execute<int>(CommandTypeId.iBars, symbol, timeframe);
        public double iClose(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iClose, symbol, timeframe, shift);
        public double iHigh(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iHigh, symbol, timeframe, shift);
        /// <summary>
        /// type, count and start follow the symbol and timeframe; the short overloads send count
        /// WHOLE_ARRAY (0) and start 0.
        /// </summary>
        public int iHighest(string symbol, int timeframe, int type, int count, int start) =>
            Execute<int>(CommandTypeId.iHighest, symbol, timeframe, type, count, start);
        public double iLow(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iLow, symbol, timeframe, shift);
        public int iLowest(string symbol, int timeframe, int type, int count, int start) =>
            Execute<int>(CommandTypeId.iLowest, symbol, timeframe, type, count, start);
        public double iOpen(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iOpen, symbol, timeframe, shift);
        public DateTime iTime(string symbol, int timeframe, int shift) =>
            Execute<DateTime>(CommandTypeId.iTime, symbol, timeframe, shift);
        public double iVolume(string symbol, int timeframe, int shift) =>
            Execute<double>(CommandTypeId.iVolume, symbol, timeframe, shift);
        public Int64 SeriesInfoInteger(string symbol_name, int timeframe, int prop_id) =>
            Execute<Int64>(CommandTypeId.SeriesInfoInteger, symbol_name, timeframe, prop_id);
        /// <summary>
        /// The ticket, lots and price go first and the arrow colour goes last, as a Color struct.
        /// </summary>
        public bool OrderClose(int ticket, double lots, double price, int slippage, Color Color) =>
            Execute<bool>(CommandTypeId.OrderClose, ticket, lots, price, slippage, Color);
        public bool OrderCloseBy(int ticket, int opposite, Color Color) =>
            Execute<bool>(CommandTypeId.OrderCloseBy, ticket, opposite, Color);
        /// <summary>
        /// No ticket is sent: as in MQL4, these order getters answer for the order last picked with
        /// OrderSelect. OrderSelect must therefore run first in the same sequence of calls.
        /// </summary>
        public double OrderClosePrice() => Execute<double>(CommandTypeId.OrderClosePrice);
        public DateTime OrderCloseTime() => Execute<DateTime>(CommandTypeId.OrderCloseTime);
        public string OrderComment() => Execute<string>(CommandTypeId.OrderComment);
        public double OrderCommission() => Execute<double>(CommandTypeId.OrderCommission);
        public bool OrderDelete(int ticket, Color Color) => Execute<bool>(CommandTypeId.OrderDelete, ticket, Color);
        public DateTime OrderExpiration() => Execute<DateTime>(CommandTypeId.OrderExpiration);
        public double OrderLots() => Execute<double>(CommandTypeId.OrderLots);
        public int OrderMagicNumber() => Execute<int>(CommandTypeId.OrderMagicNumber);
        public bool OrderModify(int ticket, double price, double stoploss, double takeprofit, DateTime expiration, Color arrow_color) =>
            Execute<bool>(CommandTypeId.OrderModify, ticket, price, stoploss, takeprofit, expiration, arrow_color);
        public double OrderOpenPrice() => Execute<double>(CommandTypeId.OrderOpenPrice);
        public DateTime OrderOpenTime() => Execute<DateTime>(CommandTypeId.OrderOpenTime);
        public void OrderPrint() => Execute(CommandTypeId.OrderPrint);
        public double OrderProfit() => Execute<double>(CommandTypeId.OrderProfit);
        /// <summary>
        /// select tells how index is meant and pool which list to search; the two-argument overload
        /// sends MODE_TRADES, 0, for the pool.
        /// </summary>
        public bool OrderSelect(int index, int select, int pool) =>
            Execute<bool>(CommandTypeId.OrderSelect, index, select, pool);
        /// <summary>
        /// Takes all eleven MQL4 arguments in MQL4's order; the ticket comes back unboxed as int.
        /// </summary>
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, double takeprofit, string comment, int magic, DateTime expiration, Color arrow_color) =>
            Execute<int>(CommandTypeId.OrderSend, symbol, cmd, volume, price, slippage, stoploss, takeprofit, comment, magic, expiration, arrow_color);
        public double OrderStopLoss() => Execute<double>(CommandTypeId.OrderStopLoss);
        public double OrderSwap() => Execute<double>(CommandTypeId.OrderSwap);
        public string OrderSymbol() => Execute<string>(CommandTypeId.OrderSymbol);
        public double OrderTakeProfit() => Execute<double>(CommandTypeId.OrderTakeProfit);
        public int OrderTicket() => Execute<int>(CommandTypeId.OrderTicket);
        public int OrderType() => Execute<int>(CommandTypeId.OrderType);
        public int OrdersHistoryTotal() => Execute<int>(CommandTypeId.OrdersHistoryTotal);
        public int OrdersTotal() => Execute<int>(CommandTypeId.OrdersTotal);
        public void HideTestIndicators(bool hide) => Execute(CommandTypeId.HideTestIndicators, hide);
        public int Period() => Execute<int>(CommandTypeId.Period);
        public bool RefreshRates() => Execute<bool>(CommandTypeId.RefreshRates);
        public string Symbol() => Execute<string>(CommandTypeId.Symbol);
        public int WindowBarsPerChart() => Execute<int>(CommandTypeId.WindowBarsPerChart);
        public string WindowExpertName() => Execute<string>(CommandTypeId.WindowExpertName);
        public int WindowFind(string name) => Execute<int>(CommandTypeId.WindowFind, name);
        public int WindowFirstVisibleBar() => Execute<int>(CommandTypeId.WindowFirstVisibleBar);
        public int WindowHandle(string symbol, int timeframe) =>
            Execute<int>(CommandTypeId.WindowHandle, symbol, timeframe);
        public bool WindowIsVisible(int index) => Execute<bool>(CommandTypeId.WindowIsVisible, index);
        public int WindowOnDropped() => Execute<int>(CommandTypeId.WindowOnDropped);
        public double WindowPriceMax(int index) => Execute<double>(CommandTypeId.WindowPriceMax, index);
        public double WindowPriceMin(int index) => Execute<double>(CommandTypeId.WindowPriceMin, index);
        public double WindowPriceOnDropped() => Execute<double>(CommandTypeId.WindowPriceOnDropped);
        public void WindowRedraw() => Execute(CommandTypeId.WindowRedraw);
        public bool WindowScreenShot(string filename, int size_x, int size_y, int start_bar, int chart_scale, int chart_mode) =>
            Execute<bool>(CommandTypeId.WindowScreenShot, filename, size_x, size_y, start_bar, chart_scale, chart_mode);
        public DateTime WindowTimeOnDropped() => Execute<DateTime>(CommandTypeId.WindowTimeOnDropped);
        public int WindowXOnDropped() => Execute<int>(CommandTypeId.WindowXOnDropped);
        public int WindowYOnDropped() => Execute<int>(CommandTypeId.WindowYOnDropped);
        public int WindowsTotal() => Execute<int>(CommandTypeId.WindowsTotal);
        public bool ChartApplyTemplate(long chart_id, string filename) =>
            Execute<bool>(CommandTypeId.ChartApplyTemplate, chart_id, filename);
        public bool ChartSaveTemplate(long chart_id, string filename) =>
            Execute<bool>(CommandTypeId.ChartSaveTemplate, chart_id, filename);
        public int ChartWindowFind(long chart_id, string indicator_shortname) =>
            Execute<int>(CommandTypeId.ChartWindowFind, chart_id, indicator_shortname);
        public int ChartWindowFindCurrent() => Execute<int>(CommandTypeId.ChartWindowFindCurrent);
        /// <summary>
        /// Chart ids travel as long, and the terminal's answer must be boxed as long too.
        /// </summary>
        public long ChartOpen(string symbol, int period) => Execute<long>(CommandTypeId.ChartOpen, symbol, period);
        public long ChartFirst() => Execute<long>(CommandTypeId.ChartFirst);
        public long ChartNext(long chart_id) => Execute<long>(CommandTypeId.ChartNext, chart_id);
        /// <summary>
        /// The chart functions with a default chart_id send 0, which MQL4 takes as the current
        /// chart.
        /// </summary>
        public bool ChartClose(long chart_id = 0) => Execute<bool>(CommandTypeId.ChartClose, chart_id);
        public string ChartSymbol(long chart_id = 0) => Execute<string>(CommandTypeId.ChartSymbol, chart_id);
        public int ChartPeriod(long chart_id = 0) => Execute<int>(CommandTypeId.ChartPeriod, chart_id);
        public void ChartRedraw(long chart_id = 0) => Execute(CommandTypeId.ChartRedraw, chart_id);
        public bool ChartSetDouble(long chart_id, int prop_id, double value) =>
            Execute<bool>(CommandTypeId.ChartSetDouble, chart_id, prop_id, value);
        public bool ChartSetInteger(long chart_id, int prop_id, int sub_window, long value) =>
            Execute<bool>(CommandTypeId.ChartSetInteger, chart_id, prop_id, sub_window, value);
        public bool ChartSetString(long chart_id, int prop_id, String str_value) =>
            Execute<bool>(CommandTypeId.ChartSetString, chart_id, prop_id, str_value);
        public double ChartGetDouble(long chart_id, int prop_id, int sub_window = 0) =>
            Execute<double>(CommandTypeId.ChartGetDouble, chart_id, prop_id, sub_window);
        public long ChartGetInteger(long chart_id, int prop_id, int sub_window = 0) =>
            Execute<long>(CommandTypeId.ChartGetInteger, chart_id, prop_id, sub_window);
        public string ChartGetString(long chart_id, int prop_id) =>
            Execute<string>(CommandTypeId.ChartGetString, chart_id, prop_id);
        public bool ChartNavigate(long chart_id, int position, int shift = 0) =>
            Execute<bool>(CommandTypeId.ChartNavigate, chart_id, position, shift);
        public long ChartID() => Execute<long>(CommandTypeId.ChartID);
        public bool ChartIndicatorDelete(long chart_id, int sub_window, String indicator_shortname) =>
            Execute<bool>(CommandTypeId.ChartIndicatorDelete, chart_id, sub_window, indicator_shortname);
        public string ChartIndicatorName(long chart_id, int sub_window, int index) =>
            Execute<string>(CommandTypeId.ChartIndicatorName, chart_id, sub_window, index);
        public int ChartIndicatorsTotal(long chart_id, int sub_window) =>
            Execute<int>(CommandTypeId.ChartIndicatorsTotal, chart_id, sub_window);
        public int ChartWindowOnDropped() => Execute<int>(CommandTypeId.ChartWindowOnDropped);
        public double ChartPriceOnDropped() => Execute<double>(CommandTypeId.ChartPriceOnDropped);
        public DateTime ChartTimeOnDropped() => Execute<DateTime>(CommandTypeId.ChartTimeOnDropped);
        public int ChartXOnDropped() => Execute<int>(CommandTypeId.ChartXOnDropped);
        public int ChartYOnDropped() => Execute<int>(CommandTypeId.ChartYOnDropped);
        public bool ChartSetSymbolPeriod(long chart_id, String symbol, int period) =>
            Execute<bool>(CommandTypeId.ChartSetSymbolPeriod, chart_id, symbol, period);
        public bool ChartScreenShot(long chart_id, String filename, int width, int height, int align_mode = 0) =>
            Execute<bool>(CommandTypeId.ChartScreenShot, chart_id, filename, width, height, align_mode);
        /// <summary>
        /// The timer calls ask the terminal to schedule timer events. ConnectorService.OnTimer then
        /// runs the expert's ITimerEventHandler on its own thread. An expert that doesn't implement
        /// that interface just answers with an empty return.
        /// </summary>
        public bool EventSetMillisecondTimer(int milliseconds) =>
            Execute<bool>(CommandTypeId.EventSetMillisecondTimer, milliseconds);
        public bool EventSetTimer(int seconds) => Execute<bool>(CommandTypeId.EventSetTimer, seconds);
        public void EventKillTimer() => Execute(CommandTypeId.EventKillTimer);
        /// <summary>
        /// custom_event_id is a ushort and is sent boxed as ushort.
        /// </summary>
        public bool EventChartCustom(long chart_id, ushort custom_event_id, long lparam, double dparam, string sparam) =>
            Execute<bool>(CommandTypeId.EventChartCustom, chart_id, custom_event_id, lparam, dparam, sparam);
        /// <summary>
        /// The answer is unboxed as double whatever the info type asked for.
        /// </summary>
        public double MarketInfo(string symbol, int type) => Execute<double>(CommandTypeId.MarketInfo, symbol, type);
        public int SymbolsTotal(bool selected) => Execute<int>(CommandTypeId.SymbolsTotal, selected);
        public string SymbolName(int pos, bool selected) => Execute<string>(CommandTypeId.SymbolName, pos, selected);
        public bool SymbolSelect(string name, bool select) => Execute<bool>(CommandTypeId.SymbolSelect, name, select);
        public double SymbolInfoDouble(string name, int prop_id) =>
            Execute<double>(CommandTypeId.SymbolInfoDouble, name, prop_id);
        public Int64 SymbolInfoInteger(string name, int prop_id) =>
            Execute<Int64>(CommandTypeId.SymbolInfoInteger, name, prop_id);
        public string SymbolInfoString(string name, int prop_id) =>
            Execute<string>(CommandTypeId.SymbolInfoString, name, prop_id);
        public double SignalBaseGetDouble(int property_id) =>
            Execute<double>(CommandTypeId.SignalBaseGetDouble, property_id);
        public Int64 SignalBaseGetInteger(int property_id) =>
            Execute<Int64>(CommandTypeId.SignalBaseGetInteger, property_id);
        public String SignalBaseGetString(int property_id) =>
            Execute<String>(CommandTypeId.SignalBaseGetString, property_id);
        public bool SignalBaseSelect(int index) => Execute<bool>(CommandTypeId.SignalBaseSelect, index);
        public int SignalBaseTotal() => Execute<int>(CommandTypeId.SignalBaseTotal);
        public double SignalInfoGetDouble(int property_id) =>
            Execute<double>(CommandTypeId.SignalInfoGetDouble, property_id);
        public Int64 SignalInfoGetInteger(int property_id) =>
            Execute<Int64>(CommandTypeId.SignalInfoGetInteger, property_id);
        public String SignalInfoGetString(int property_id) =>
            Execute<String>(CommandTypeId.SignalInfoGetString, property_id);
        public bool SignalInfoSetDouble(int property_id, double value) =>
            Execute<bool>(CommandTypeId.SignalInfoSetDouble, property_id, value);
        public bool SignalInfoSetInteger(int property_id, Int64 value) =>
            Execute<bool>(CommandTypeId.SignalInfoSetInteger, property_id, value);
        public bool SignalSubscribe(Int64 signal_id) => Execute<bool>(CommandTypeId.SignalSubscribe, signal_id);
        public bool SignalUnsubscribe() => Execute<bool>(CommandTypeId.SignalUnsubscribe);

        // --- Out parameters

        public int ArrayCopyRates(out double[,] dest_array, string symbol = null, int timeframe = 0)
        {
            // The copied rates come back as the first out parameter and the count as ReturnValue.
            // The out array is null when no out parameters come back, and the int cast throws if
            // ReturnValue is not a boxed int.
            var result = Execute(CommandTypeId.ArrayCopyRates, symbol, timeframe);
            dest_array = (double[,])OutParameter(result);
            return (int)result.ReturnValue;
        }

        /// <summary>
        /// The double and DateTime overloads have the same parameters in the command. Only their
        /// CommandTypeId, ArrayCopySeriesD or ArrayCopySeriesT, tells them apart.
        /// </summary>
        public int ArrayCopySeries(out double[] array, int series_index, string symbol = null, int timeframe = 0)
        {
            var result = Execute(CommandTypeId.ArrayCopySeriesD, series_index, symbol, timeframe);
            array = (double[])OutParameter(result);
            return (int)result.ReturnValue;
        }

        public int ArrayCopySeries(out DateTime[] array, int series_index, string symbol = null, int timeframe = 0)
        {
            var result = Execute(CommandTypeId.ArrayCopySeriesT, series_index, symbol, timeframe);
            array = (DateTime[])OutParameter(result);
            return (int)result.ReturnValue;
        }

        /// <summary>
        /// FirstOrDefault gives null for an empty list, just as the null check does for a missing
        /// one, so both cases leave the out array null.
        /// </summary>
        private static object OutParameter(CommandResult result)
        {
            return (result.OutParameters != null) ? result.OutParameters.FirstOrDefault() : null;
        }

        // --- Overloads with MQL4's defaults

        public void Alert(params object[] args) => Alert(StringConcatenate(args));
        /// <summary>
        /// Several values are joined by StringConcatenate first, so Print("Bid=", 1.25) sends the
        /// single string "Bid=1.25".
        /// </summary>
        public void Comment(params object[] args) => Comment(StringConcatenate(args));
        public void Print(params object[] args) => Print(StringConcatenate(args));
        /// <summary>
        /// With no caption, MessageBox sends null for the caption and 0 for the flags.
        /// </summary>
        public int MessageBox(string text, string caption) => MessageBox(text, caption, 0);
        public int MessageBox(string text) => MessageBox(text, null, 0);
        /// <summary>
        /// Without a path, SendFTP sends null as ftp_path.
        /// </summary>
        public bool SendFTP(string filename) => SendFTP(filename, null);
        /// <summary>
        /// Each shorter SetIndexStyle fills the rest with EMPTY for style and width and CLR_NONE
        /// for colour. For example, SetIndexStyle(0, 1) sends 0, 1, -1, -1, Color.Empty.
        /// </summary>
        public void SetIndexStyle(int index, int type) => SetIndexStyle(index, type, EMPTY, EMPTY, CLR_NONE);
        public void SetIndexStyle(int index, int type, int style) => SetIndexStyle(index, type, style, EMPTY, CLR_NONE);
        public void SetIndexStyle(int index, int type, int style, int width) =>
            SetIndexStyle(index, type, style, width, CLR_NONE);
        public void SetLevelStyle(int draw_style, int line_width) => SetLevelStyle(draw_style, line_width, CLR_NONE);
        /// <summary>
        /// ';' is a char and converts implicitly to the int delimiter 59.
        /// </summary>
        public int FileOpen(string filename, int mode) => FileOpen(filename, mode, ';');
        public int FileOpenHistory(string filename, int mode) => FileOpenHistory(filename, mode, ';');
        /// <summary>
        /// The default sizes are 8 bytes for doubles and 4 for integers; FileReadString's default
        /// length 0 is sent as is.
        /// </summary>
        public double FileReadDouble(int handle) => FileReadDouble(handle, DOUBLE_VALUE);
        public int FileReadInteger(int handle) => FileReadInteger(handle, LONG_VALUE);
        public string FileReadString(int handle) => FileReadString(handle, 0);
        /// <summary>
        /// FileWriteArray picks its command by element type. Double arrays go as they are and int
        /// arrays as integers. Bool and Color arrays are first turned into new int arrays of the
        /// same length, which start and count then index.
        /// </summary>
        public int FileWriteArray(int handle, double[] array, int start, int count) =>
            FileWriteArrayOfDouble(handle, array, start, count);
        public int FileWriteArray(int handle, int[] array, int start, int count) =>
            FileWriteArrayOfInteger(handle, array, start, count);
        /// <summary>
        /// true becomes 1 and false 0. A null array throws ArgumentNullException from Select before
        /// anything is sent.
        /// </summary>
        public int FileWriteArray(int handle, bool[] array, int start, int count) =>
            FileWriteArrayOfInteger(handle, array.Select(value => value ? 1 : 0).ToArray(), start, count);
        /// <summary>
        /// Each colour goes through ColorToInteger, so Color.Empty is written as -1 and pure red as
        /// 255.
        /// </summary>
        public int FileWriteArray(int handle, Color[] array, int start, int count) =>
            FileWriteArrayOfInteger(handle, array.Select(ColorToInteger).ToArray(), start, count);
        public int FileWriteDouble(int handle, double value) => FileWriteDouble(handle, value, DOUBLE_VALUE);
        public int FileWriteInteger(int handle, int value) => FileWriteInteger(handle, value, LONG_VALUE);
        /// <summary>
        /// A null prefix is sent when no prefix is given.
        /// </summary>
        public int GlobalVariablesDeleteAll() => GlobalVariablesDeleteAll(null);
        /// <summary>
        /// Unused anchor points get DateTime.MinValue and price 0. For example, the five-argument
        /// form sends time2 and time3 as DateTime.MinValue and both later prices as 0.
        /// </summary>
        public bool ObjectCreate(string name, int type, int window, DateTime time1, double price1) =>
            ObjectCreate(name, type, window, time1, price1, DateTime.MinValue, 0, DateTime.MinValue, 0);
        public bool ObjectCreate(string name, int type, int window, DateTime time1, double price1, DateTime time2) =>
            ObjectCreate(name, type, window, time1, price1, time2, 0, DateTime.MinValue, 0);
        public bool ObjectCreate(string name, int type, int window, DateTime time1, double price1, DateTime time2,
            double price2) => ObjectCreate(name, type, window, time1, price1, time2, price2, DateTime.MinValue, 0);
        public bool ObjectCreate(string name, int type, int window, DateTime time1, double price1, DateTime time2,
            double price2, DateTime time3) => ObjectCreate(name, type, window, time1, price1, time2, price2, time3, 0);
        /// <summary>
        /// The terminal's ObjectSet takes a double, so a time is turned into MqlDateTime's IntValue
        /// and widened to double before it is sent.
        /// </summary>
        public bool ObjectSet(string name, int index, DateTime value) =>
            ObjectSet(name, index, (double)new MqlDateTime(value).IntValue);
        /// <summary>
        /// Colours go through ColorToInteger, so Color.Empty becomes -1, and bools become 1.0 or
        /// 0.0; both are sent as doubles.
        /// </summary>
        public bool ObjectSet(string name, int index, Color value) => ObjectSet(name, index, (double)ColorToInteger(value));
        public bool ObjectSet(string name, int index, bool value) => ObjectSet(name, index, value ? 1.0 : 0.0);
        /// <summary>
        /// A missing font is sent as null and a missing colour as CLR_NONE.
        /// </summary>
        public bool ObjectSetText(string name, string text, int font_size) =>
            ObjectSetText(name, text, font_size, null, CLR_NONE);
        public bool ObjectSetText(string name, string text, int font_size, string font) =>
            ObjectSetText(name, text, font_size, font, CLR_NONE);
        /// <summary>
        /// Sends EMPTY for both window and type; ObjectsTotal() likewise sends EMPTY as its type.
        /// </summary>
        public int ObjectsDeleteAll() => ObjectsDeleteAll(EMPTY, EMPTY);
        public int ObjectsDeleteAll(int window) => ObjectsDeleteAll(window, EMPTY);
        public int ObjectsTotal() => ObjectsTotal(EMPTY);
        /// <summary>
        /// Overload resolution picks the command by the input's type. An int, bool (as 1 or 0) or
        /// Color goes as an integer, while string, double and DateTime have their own commands. A
        /// long input converts implicitly to double, not to int, so it lands on the double command.
        /// </summary>
        public double iCustom(string symbol, int timeframe, string name, int param, int mode, int shift) =>
            iCustomWithIntegerParameter(symbol, timeframe, name, param, mode, shift);
        public double iCustom(string symbol, int timeframe, string name, bool param, int mode, int shift) =>
            iCustomWithIntegerParameter(symbol, timeframe, name, param ? 1 : 0, mode, shift);
        public double iCustom(string symbol, int timeframe, string name, string param, int mode, int shift) =>
            iCustomWithStringParameter(symbol, timeframe, name, param, mode, shift);
        public double iCustom(string symbol, int timeframe, string name, double param, int mode, int shift) =>
            iCustomWithDoubleParameter(symbol, timeframe, name, param, mode, shift);
        public double iCustom(string symbol, int timeframe, string name, DateTime param, int mode, int shift) =>
            iCustomWithDateTimeParameter(symbol, timeframe, name, param, mode, shift);
        public double iCustom(string symbol, int timeframe, string name, Color param, int mode, int shift) =>
            iCustomWithIntegerParameter(symbol, timeframe, name, ColorToInteger(param), mode, shift);
        /// <summary>
        /// exact defaults to false.
        /// </summary>
        public int iBarShift(string symbol, int timeframe, DateTime time) => iBarShift(symbol, timeframe, time, false);
        /// <summary>
        /// count 0 (WHOLE_ARRAY) and start 0 are sent when left out.
        /// </summary>
        public int iHighest(string symbol, int timeframe, int type) => iHighest(symbol, timeframe, type, WHOLE_ARRAY, 0);
        public int iHighest(string symbol, int timeframe, int type, int count) => iHighest(symbol, timeframe, type, count, 0);
        public int iLowest(string symbol, int timeframe, int type) => iLowest(symbol, timeframe, type, WHOLE_ARRAY, 0);
        public int iLowest(string symbol, int timeframe, int type, int count) => iLowest(symbol, timeframe, type, count, 0);
        /// <summary>
        /// The order functions fill a missing arrow colour with CLR_NONE, which goes into the
        /// command as Color.Empty.
        /// </summary>
        public bool OrderClose(int ticket, double lots, double price, int slippage) =>
            OrderClose(ticket, lots, price, slippage, CLR_NONE);
        public bool OrderCloseBy(int ticket, int opposite) => OrderCloseBy(ticket, opposite, CLR_NONE);
        public bool OrderDelete(int ticket) => OrderDelete(ticket, CLR_NONE);
        public bool OrderModify(int ticket, double price, double stoploss, double takeprofit, DateTime expiration) =>
            OrderModify(ticket, price, stoploss, takeprofit, expiration, CLR_NONE);
        /// <summary>
        /// pool defaults to MODE_TRADES, which is 0.
        /// </summary>
        public bool OrderSelect(int index, int select) => OrderSelect(index, select, MODE_TRADES);
        /// <summary>
        /// Each shorter OrderSend forwards to the next longer one, adding one default: comment
        /// null, magic 0, expiration DateTime.MinValue, colour CLR_NONE. A seven-argument call
        /// passes through four overloads before anything is sent.
        /// </summary>
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss,
            double takeprofit) => OrderSend(symbol, cmd, volume, price, slippage, stoploss, takeprofit, null);
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss,
            double takeprofit, string comment) =>
            OrderSend(symbol, cmd, volume, price, slippage, stoploss, takeprofit, comment, 0);
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss,
            double takeprofit, string comment, int magic) =>
            OrderSend(symbol, cmd, volume, price, slippage, stoploss, takeprofit, comment, magic, DateTime.MinValue);
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss,
            double takeprofit, string comment, int magic, DateTime expiration) =>
            OrderSend(symbol, cmd, volume, price, slippage, stoploss, takeprofit, comment, magic, expiration, CLR_NONE);
        /// <summary>
        /// Window 0 is used when no index is given.
        /// </summary>
        public double WindowPriceMax() => WindowPriceMax(0);
        public double WindowPriceMin() => WindowPriceMin(0);
        /// <summary>
        /// Missing start_bar, chart_scale and chart_mode are sent as EMPTY, -1.
        /// </summary>
        public bool WindowScreenShot(string filename, int size_x, int size_y) =>
            WindowScreenShot(filename, size_x, size_y, EMPTY, EMPTY, EMPTY);
        public bool WindowScreenShot(string filename, int size_x, int size_y, int start_bar) =>
            WindowScreenShot(filename, size_x, size_y, start_bar, EMPTY, EMPTY);
        public bool WindowScreenShot(string filename, int size_x, int size_y, int start_bar, int chart_scale) =>
            WindowScreenShot(filename, size_x, size_y, start_bar, chart_scale, EMPTY);

        /// <summary>
        /// MQL4's colour value (0x00BBGGRR); CLR_NONE is -1.
        /// </summary>
        private static int ColorToInteger(Color color)
        {
            // ColorTranslator.ToWin32 puts R in the low byte, then G, then B, and drops alpha, so
            // pure red gives 255 and pure blue 16711680. The == test matches only Color.Empty
            // itself, so a transparent Color.FromArgb(0) gives 0, not -1.
            return color == Color.Empty ? -1 : ColorTranslator.ToWin32(color);
        }

        // --- Arrays

        public int ArrayBsearch(double[] array, double value, int count = 0, int start = 0, int direction = 0)
        {
            // The search covers start up to start + count - 1, or to the last element when count
            // is 0. For example, start 2 and count 3 give high 4, and an empty array with count 0
            // gives high -1.
            int low = start;
            int high = ((count == 0) ? array.Length : start + count) - 1;
            // An empty range returns -1 before any element is read.
            if (high < low)
            {
                return -1;
            }
            // DirectedComparer is built from direction, and the search assumes the array is
            // already sorted in the order that comparer defines.
            var comparer = new DirectedComparer(direction);
            // The loop narrows [low, high] to the first position whose element does not compare
            // less than value. It ends with low equal to high, so an exact match is found at its
            // first occurrence.
            while (low < high)
            {
                // While low < high the middle is below high, so setting high = middle shrinks the
                // range and the loop cannot stall.
                int middle = (low + high) / 2;
                if (comparer.Compare(array[middle], value) < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            // Not found: the nearer of the element reached and the one before it.
            if (low > start && Math.Abs(array[low - 1] - value) < Math.Abs(array[low] - value))
            {
                // Here the element before low is nearer to value. Taking ascending {1, 3, 6} and
                // value 4: the loop stops at index 2 (6), and |3 - 4| = 1 is less than |6 - 4| =
                // 2, so index 1 is returned.
                return low - 1;
            }
            // A tie, or an element reached that is nearer, keeps low; a value past the last
            // element ends at high. For example, ascending {1, 3, 5} and 4 end at index 2, and |3
            // - 4| equals |5 - 4|, so 2 is returned.
            return low;
        }

        public int ArrayCompare(Array array1, Array array2, int start1 = 0, int start2 = 0, int count = 0)
        {
            // Arrays of different runtime types give -2 before any element is looked at, so a
            // double[] never compares equal to an int[] holding the same numbers.
            if (array1.GetType() != array2.GetType())
            {
                return -2;
            }
            // A count of 0 compares everything from each start to the end of its own array; a
            // non-zero count uses the same count on both sides.
            int count1 = (count == 0) ? array1.Length - start1 : count;
            int count2 = (count == 0) ? array2.Length - start2 : count;
            // Only the common prefix is compared element by element.
            for (int i = 0; i < Math.Min(count1, count2); i++)
            {
                // Comparer.Default orders through IComparable: numbers compare by value and
                // strings by the current culture, and a null sorts before any non-null value.
                int comparison = System.Collections.Comparer.Default.Compare(
                    array1.GetValue(start1 + i), array2.GetValue(start2 + i));
                if (comparison != 0)
                {
                    // Math.Sign turns whatever magnitude the comparer gives into -1 or 1.
                    return Math.Sign(comparison);
                }
            }
            // When the prefixes are equal, the longer side is greater: {1, 2} against {1, 2, 3}
            // gives -1. With a non-zero count both lengths are equal, so the result is 0.
            return Math.Sign(count1.CompareTo(count2));
        }

        /// <summary>
        /// A plain array can't grow, so the destination must have room.
        /// </summary>
        public int ArrayCopy(Array dest, Array source, int start_dest = 0, int start_source = 0, int count = 0) =>
            new CSharpMqlArray<object>(source).Copy(new CSharpMqlArray<object>(dest), start_dest, start_source, count, false);

        /// <summary>
        /// Only the destination is wrapped: a plain Array becomes a CSharpMqlArray, and Copy gets
        /// false as its last argument, as in the non-generic ArrayCopy above. The overload with an
        /// IMqlArray destination below omits that argument.
        /// </summary>
        public int ArrayCopy<TValue>(Array dest, IMqlArray<TValue> source, int start_dest = 0, int start_source = 0,
            int count = 0) => source.Copy(new CSharpMqlArray<TValue>(dest), start_dest, start_source, count, false);

        public int ArrayCopy<TValue>(IMqlArray<TValue> dest, IMqlArray<TValue> source, int start_dest = 0,
            int start_source = 0, int count = 0) => source.Copy(dest, start_dest, start_source, count);

        /// <summary>
        /// Rank counts dimensions, e.g. 2 for a double[,]. ArrayRange gives one dimension's length
        /// and ArraySize the total element count.
        /// </summary>
        public int ArrayDimension(Array array) => array.Rank;
        public int ArrayDimension<TValue>(IMqlArray<TValue> array) => array.Rank;
        /// <summary>
        /// IsAsSeries is the flag that ArraySetAsSeries changes; ArrayIsSeries reads IsSeries, a
        /// separate property.
        /// </summary>
        public bool ArrayGetAsSeries<TValue>(IMqlArray<TValue> array) => array.IsAsSeries;

        public int ArrayInitialize(Array array, double value)
        {
            // The double is converted once to the element type with invariant culture; Convert
            // rounds to even, so 2.7 into an int[] gives 3 and 2.5 gives 2. Element types that
            // Convert can't reach from a double, such as Color, throw InvalidCastException before
            // any element changes.
            object item = Convert.ChangeType(value, array.GetType().GetElementType(), CultureInfo.InvariantCulture);
            // SetValue with an index array sets one element of any rank, so a multi-dimensional
            // array is filled through every index tuple the iterator yields.
            foreach (int[] indices in new ArrayIndexIterator<object>(new CSharpMqlArray<object>(array)))
            {
                array.SetValue(item, indices);
            }
            // Length is the total over all dimensions, e.g. 6 for a 2 by 3 array.
            return array.Length;
        }

        public void ArrayFill(Array array, int start, int count, object value)
        {
            // Sets count elements from start; a count of 0 or less changes nothing. The
            // single-index SetValue works only on one-dimensional arrays, and value must fit the
            // element type, or SetValue throws InvalidCastException.
            for (int i = start; i < start + count; i++)
            {
                array.SetValue(value, i);
            }
        }

        /// <summary>
        /// Only the terminal's series arrays are timeseries.
        /// </summary>
        public bool ArrayIsSeries(Array array) => false;
        /// <summary>
        /// For an IMqlArray the answer comes from IsSeries, unlike the plain-array overload above,
        /// which returns false for every array.
        /// </summary>
        public bool ArrayIsSeries<TValue>(IMqlArray<TValue> array) => array.IsSeries;
        /// <summary>
        /// A plain double array is wrapped in CSharpMqlArray so it shares Maximum and Minimum with
        /// IMqlArray. The arguments follow MQL4's order, count before start.
        /// </summary>
        public int ArrayMaximum(double[] array, int count = 0, int start = 0) =>
            new CSharpMqlArray<double>(array).Maximum(count, start);
        public int ArrayMaximum(IMqlArray<double> array, int count = 0, int start = 0) => array.Maximum(count, start);
        public int ArrayMinimum(double[] array, int count = 0, int start = 0) =>
            new CSharpMqlArray<double>(array).Minimum(count, start);
        public int ArrayMinimum(IMqlArray<double> array, int count = 0, int start = 0) => array.Minimum(count, start);
        /// <summary>
        /// GetLength takes a zero-based dimension: range_index 1 on a double[3,4] gives 4, and an
        /// index at or past Rank throws IndexOutOfRangeException.
        /// </summary>
        public int ArrayRange(Array array, int range_index) => array.GetLength(range_index);
        public int ArrayRange<TValue>(IMqlArray<TValue> array, int range_index) => array.GetLength(range_index);

        public int ArrayResize<TValue>(IMqlArray<TValue> array, int new_size)
        {
            // The length is read back after Resize, so the caller gets the size the array really
            // has.
            array.Resize(new_size);
            return array.Length;
        }

        /// <summary>
        /// Returns the previous state, as MQL4 does.
        /// </summary>
        public bool ArraySetAsSeries<TValue>(IMqlArray<TValue> array, bool set)
        {
            // The old flag is read before it is overwritten; swapping these two lines would return
            // the new value.
            bool previous = array.IsAsSeries;
            array.IsAsSeries = set;
            return previous;
        }

        /// <summary>
        /// ArraySize counts the elements of all dimensions, not just the first dimension's length.
        /// </summary>
        public int ArraySize(Array array) => array.Length;
        public int ArraySize<TValue>(IMqlArray<TValue> array) => array.Length;

        public int ArraySort(Array array, int count = 0, int start = 0, int sort_dir = 0)
        {
            // A count of 0 sorts from start to the end, so length 10 and start 4 sort and return 6
            // elements. Array.Sort with an index range accepts only one-dimensional arrays and
            // throws RankException otherwise.
            int length = (count == 0) ? array.Length - start : count;
            // The comparer is built from sort_dir with the same DirectedComparer type that
            // ArrayBsearch uses, so an array sorted with a given direction can be searched with
            // that direction.
            Array.Sort(array, start, length, new DirectedComparer(sort_dir));
            return length;
        }

        // --- Common functions

        public void Sleep(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);

        /// <summary>
        /// Breaks only when a debugger is attached.
        /// </summary>
        public void DebugBreak()
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        // --- Conversions

        public string CharToStr(int char_code) => ((char)char_code).ToString();
        /// <summary>
        /// CharToStr's (char) cast keeps the low 16 bits, so 65 and 65601 both give "A";
        /// CharToString goes through the same code.
        /// </summary>
        public string CharToString(int char_code) => CharToStr(char_code);

        /// <summary>
        /// Negative digits give scientific notation with that many digits.
        /// </summary>
        public string DoubleToStr(double value, int digits) =>
            value.ToString((digits < 0 ? "E" + -digits : "F" + digits), CultureInfo.InvariantCulture);
        /// <summary>
        /// DoubleToStr(1.23456, 2) uses "F2" and gives "1.23"; DoubleToStr(1.23456, -3) uses "E3"
        /// and gives "1.235E+000". The decimal separator is a dot under any machine culture.
        /// </summary>
        public string DoubleToString(double value, int digits) => DoubleToStr(value, digits);
        /// <summary>
        /// Midpoints round away from zero, so 2.5 gives 3 and -2.5 gives -3 with digits 0, unlike
        /// Math.Round's default of rounding to even. Math.Round throws ArgumentOutOfRangeException
        /// for digits outside 0 to 15, so negative digits are not accepted here.
        /// </summary>
        public double NormalizeDouble(double value, int digits) => Math.Round(value, digits, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Reads the number at the start of the text; no number gives 0.
        /// </summary>
        public double StrToDouble(string value)
        {
            // The pattern takes, at the very start, spaces, a sign, digits with an optional dot,
            // and an optional exponent. So " 12.5abc" reads 12.5, ".5" reads 0.5, "1e5x" reads
            // 100000, "1e" stops before the e and reads 1, and null or "abc" read 0.
            var match = Regex.Match(value ?? "", @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
            // NumberStyles.Float allows the whitespace, sign, dot and exponent the pattern can
            // match, and Parse sees only the matched prefix, never the rest of the text.
            return match.Success ? double.Parse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
        }

        public double StringToDouble(string value) => StrToDouble(value);

        public int StrToInteger(string value)
        {
            // Only an optional sign and digits are read, so "3.9" gives 3 and " -42px" gives -42.
            // More digits than an int holds, such as "9999999999", make int.Parse throw
            // OverflowException.
            var match = Regex.Match(value ?? "", @"^\s*[+-]?\d+");
            return match.Success ? int.Parse(match.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) : 0;
        }

        public int StringToInteger(string value) => StrToInteger(value);

        /// <summary>
        /// Reads "yyyy.m.d [h:mi[:ss]]" or "h:mi[:ss]" (today); anything else is no date.
        /// </summary>
        public DateTime StrToTime(string value)
        {
            DateTime result;
            // null becomes empty and surrounding spaces are removed, so an empty or blank text
            // falls through to DateTime.MinValue.
            var text = (value ?? "").Trim();
            // M, d and H take one or two digits, but mm and ss need two. A date may be written
            // without leading zeros, while "9:5" matches neither pattern set.
            if (DateTime.TryParseExact(text, new[] { "yyyy.M.d H:mm:ss", "yyyy.M.d H:mm", "yyyy.M.d" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            // Time-only text gets today's local date. NoCurrentDateDefault leaves the parsed date
            // at DateTime.MinValue's day, so only TimeOfDay is kept: "9:05" gives 09:05 today.
            if (DateTime.TryParseExact(text, new[] { "H:mm:ss", "H:mm" }, CultureInfo.InvariantCulture,
                DateTimeStyles.NoCurrentDateDefault, out result))
            {
                return DateTime.Today.Add(result.TimeOfDay);
            }
            // DateTime.MinValue is returned for anything else, such as a date written with slashes
            // or a time with a single-digit minute.
            return DateTime.MinValue;
        }

        public DateTime StringToTime(string value) => StrToTime(value);

        public string TimeToStr(DateTime value, int mode = TIME_DATE | TIME_MINUTES)
        {
            var parts = new List<string>();
            // Each flag adds one part, in a fixed order: date, then time. Mode 0 adds nothing and
            // returns an empty string.
            if ((mode & TIME_DATE) != 0)
            {
                parts.Add(value.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture));
            }
            // TIME_SECONDS wins over TIME_MINUTES, so mode 7 gives the same text as mode 5; hours
            // use the 24-hour HH.
            if ((mode & TIME_SECONDS) != 0)
            {
                parts.Add(value.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            }
            else if ((mode & TIME_MINUTES) != 0)
            {
                parts.Add(value.ToString("HH:mm", CultureInfo.InvariantCulture));
            }
            // The parts are joined with one space, so the default mode 3 yields the form
            // "yyyy.MM.dd HH:mm".
            return string.Join(" ", parts);
        }

        public string TimeToString(DateTime value, int mode = TIME_DATE | TIME_MINUTES) => TimeToStr(value, mode);
        /// <summary>
        /// Enum.ToString gives the member name, or the number itself for a value the enum does not
        /// define.
        /// </summary>
        public string EnumToString(Enum value) => value.ToString();

        /// <summary>
        /// PadLeft only widens: a text longer than str_len is unchanged, and the fill goes before
        /// any sign. So (42, 5, '0') gives "00042" but (-42, 5, '0') gives "00-42", and a negative
        /// str_len throws ArgumentOutOfRangeException.
        /// </summary>
        public string IntegerToString(long number, int str_len = 0, char fill_symbol = ' ') =>
            number.ToString(CultureInfo.InvariantCulture).PadLeft(str_len, fill_symbol);

        public string ShortToString(char symbol_code) => symbol_code.ToString();

        /// <summary>
        /// A count of -1 reads to the end; the text ends at the first 0.
        /// </summary>
        public string ShortArrayToString(char[] array, int start = 0, int count = -1)
        {
            // The string constructor throws ArgumentOutOfRangeException if start and the count run
            // past the array.
            var text = new string(array, start, (count < 0) ? array.Length - start : count);
            // The text stops at the first NUL, so {'a', 'b', '\0', 'c'} gives "ab"; without a NUL
            // the whole range is returned.
            int end = text.IndexOf('\0');
            return (end < 0) ? text : text.Substring(0, end);
        }

        /// <summary>
        /// A count of -1 copies the whole text and a terminating 0; the array grows as needed.
        /// </summary>
        public int StringToShortArray(string text_string, ref char[] array, int start = 0, int count = -1)
        {
            // The appended NUL is counted, so "ab" with count -1 copies three chars and returns 3,
            // while count 2 copies "ab" without the terminator. The concatenation treats a null
            // text as empty, so only the NUL is copied.
            return CopyToArray((text_string + "\0").ToCharArray(), ref array, start, count);
        }

        private static int CopyToArray<T>(T[] items, ref T[] array, int start, int count)
        {
            // count -1 takes all items, and a larger count is cut to the number of items.
            int length = (count < 0) ? items.Length : Math.Min(count, items.Length);
            // The array only grows, never shrinks, and Array.Resize keeps the existing elements.
            // For example, a length-2 array with start 1 and 3 items is resized to 4 and keeps
            // element 0.
            if (array == null || array.Length < start + length)
            {
                Array.Resize(ref array, start + length);
            }
            // Elements past start + length are left as they were, and a negative start makes
            // Array.Copy throw.
            Array.Copy(items, 0, array, start, length);
            return length;
        }

        /// <summary>
        /// Code page 0 is the system's default code page.
        /// </summary>
        private static Encoding CodePage(uint codepage)
        {
            // Any other number goes to Encoding.GetEncoding, which throws for a code page the
            // runtime doesn't know.
            return (codepage == 0) ? Encoding.Default : Encoding.GetEncoding((int)codepage);
        }

        public string CharArrayToString(byte[] array, int start = 0, int count = -1, uint codepage = 0)
        {
            // When count is negative, the length runs from start to the end of the array.
            int length = (count < 0) ? array.Length - start : count;
            // The NUL search is limited to the chosen range, and end - start is the number of
            // bytes before the NUL, so bytes after the first NUL are not decoded.
            int end = Array.IndexOf(array, (byte)0, start, length);
            return CodePage(codepage).GetString(array, start, (end < 0) ? length : end - start);
        }

        public int StringToCharArray(string text_string, ref byte[] array, int start = 0, int count = -1,
            uint codepage = 0)
        {
            // The NUL is appended before encoding, so with count -1 the return value counts the
            // terminator, and a multi-byte code page can give more bytes than the text has chars.
            return CopyToArray(CodePage(codepage).GetBytes(text_string + "\0"), ref array, start, count);
        }

        /// <summary>
        /// Packs alpha into the top byte, above R, G and B, so red with the default alpha 255 gives
        /// 0xFFFF0000. Shifting 255 left by 24 sets the int's sign bit, and the cast to uint in the
        /// default unchecked context keeps the same bits.
        /// </summary>
        public uint ColorToARGB(Color clr, byte alpha = 255) =>
            (uint)(alpha << 24 | clr.R << 16 | clr.G << 8 | clr.B);

        /// <summary>
        /// "R,G,B", or the name ("clrRed") of the web colour of the same value when asked for;
        /// 255,0,255 is MQL4's clrMagenta, not Fuchsia.
        /// </summary>
        public string ColorToString(Color color_value, bool color_name = false)
        {
            // Known colours are tried in KnownColor order, skipping Fuchsia and the system
            // colours, and matched on full ARGB, so alpha counts. Where two names share a value,
            // the first in order wins: 0,255,255 is named Aqua before Cyan.
            var named = Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>().Except(new[] { KnownColor.Fuchsia })
                .Select(Color.FromKnownColor)
                .FirstOrDefault(color => !color.IsSystemColor && color.ToArgb() == color_value.ToArgb());
            // When nothing matches, FirstOrDefault yields default(Color), which is Color.Empty, so
            // IsEmpty means there is no name and the numbers are used instead.
            if (color_name && !named.IsEmpty)
            {
                return "clr" + named.Name;
            }
            // Alpha is left out, so a half-transparent red still gives "255,0,0".
            return string.Format("{0},{1},{2}", color_value.R, color_value.G, color_value.B);
        }

        public Color StringToColor(string color_string)
        {
            // Exactly three comma parts are read as numbers with StrToInteger, which skips leading
            // spaces, so "255, 128, 0" works. A value outside 0 to 255 makes Color.FromArgb throw
            // ArgumentException, and a null string throws NullReferenceException at Split.
            var parts = color_string.Split(',');
            if (parts.Length == 3)
            {
                return Color.FromArgb(StrToInteger(parts[0]), StrToInteger(parts[1]), StrToInteger(parts[2]));
            }
            // Otherwise the trimmed text is read as a colour name with an optional clr prefix, so
            // "clrRed" and "Red" both match. Color.FromName does not throw for an unknown name but
            // gives a colour whose ARGB value is 0.
            var name = color_string.Trim();
            return Color.FromName(name.StartsWith("clr") ? name.Substring(3) : name);
        }

        // --- Date and time

        public int TimeDay(DateTime date) => date.Day;
        /// <summary>
        /// DayOfWeek counts Sunday as 0 up to Saturday as 6, the same numbering MQL4 uses.
        /// </summary>
        public int TimeDayOfWeek(DateTime date) => (int)date.DayOfWeek;
        public int TimeDayOfYear(DateTime date) => date.DayOfYear;
        public int TimeHour(DateTime time) => time.Hour;
        public int TimeMinute(DateTime time) => time.Minute;
        public int TimeMonth(DateTime time) => time.Month;
        public int TimeSeconds(DateTime time) => time.Second;
        public int TimeYear(DateTime time) => time.Year;

        // --- Math

        public double MathAbs(double value) => Math.Abs(value);
        public double MathArccos(double x) => Math.Acos(x);
        public double MathArcsin(double x) => Math.Asin(x);
        public double MathArctan(double x) => Math.Atan(x);
        public double MathCeil(double x) => Math.Ceiling(x);
        public double MathCos(double value) => Math.Cos(value);
        public double MathExp(double d) => Math.Exp(d);
        public double MathFloor(double x) => Math.Floor(x);
        /// <summary>
        /// Math.Log is the natural logarithm: 0 gives negative infinity and a negative number gives
        /// NaN, with no exception.
        /// </summary>
        public double MathLog(double x) => Math.Log(x);
        public double MathMax(double value1, double value2) => Math.Max(value1, value2);
        public double MathMin(double value1, double value2) => Math.Min(value1, value2);
        /// <summary>
        /// The result takes the sign of the dividend: -7 % 3 is -1 and 5.5 % 2 is 1.5, and a zero
        /// divisor gives NaN.
        /// </summary>
        public double MathMod(double value, double value2) => value % value2;
        public double MathPow(double baseValue, double exponent) => Math.Pow(baseValue, exponent);
        /// <summary>
        /// Midpoints go away from zero, as in NormalizeDouble, so 0.5 gives 1 and -0.5 gives -1.
        /// </summary>
        public double MathRound(double value) => Math.Round(value, MidpointRounding.AwayFromZero);
        public double MathSin(double value) => Math.Sin(value);
        public double MathSqrt(double x) => Math.Sqrt(x);
        public double MathTan(double x) => Math.Tan(x);
        /// <summary>
        /// Returns false for NaN and both infinities, and true for every finite double.
        /// </summary>
        public bool MathIsValidNumber(double number) => !double.IsNaN(number) && !double.IsInfinity(number);

        // --- Strings

        /// <summary>
        /// Joins the values' texts: numbers in invariant form, dates as TimeToStr with seconds,
        /// bools as true or false, colours as ColorToString with names.
        /// </summary>
        public string StringConcatenate(params object[] args)
        {
            // The type tests run in order. A DateTime is formatted as "yyyy.MM.dd HH:mm:ss", a
            // bool as true or false, and a Color as "clrRed" or "R,G,B". Everything else, doubles
            // included, uses Convert.ToString with invariant culture, so ("x=", 1.5, true) gives
            // "x=1.5true", and a null argument adds nothing.
            return string.Concat(args.Select(arg =>
                (arg is DateTime) ? TimeToStr((DateTime)arg, TIME_DATE | TIME_SECONDS)
                : (arg is bool) ? ((bool)arg ? "true" : "false")
                : (arg is Color) ? ColorToString((Color)arg, true)
                : Convert.ToString(arg, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Searches ordinally from start and returns -1 when nothing is found; ("abcabc", "c", 3)
        /// gives 5. A start beyond the text's length throws ArgumentOutOfRangeException.
        /// </summary>
        public int StringFind(string text, string matched_text, int start = 0) =>
            text.IndexOf(matched_text, start, StringComparison.Ordinal);
        /// <summary>
        /// Both are plain indexing, so a pos outside the text throws IndexOutOfRangeException.
        /// </summary>
        public char StringGetChar(string text, int pos) => text[pos];
        public char StringGetCharacter(string text, int pos) => text[pos];
        /// <summary>
        /// null counts as 0 instead of throwing, and StringBufferLen gives the same.
        /// </summary>
        public int StringLen(string text) => (text == null) ? 0 : text.Length;

        /// <summary>
        /// A position at the end appends the character.
        /// </summary>
        public string StringSetChar(string text, int pos, char value) =>
            (pos < text.Length) ? text.Remove(pos, 1).Insert(pos, value.ToString()) : text + value;

        /// <summary>
        /// A 0 character cuts the string at that position.
        /// </summary>
        public bool StringSetCharacter(ref string string_var, int pos, char character)
        {
            // pos may equal the length, which appends: ("ab", 2, 'c') gives "abc". Pos 3 on "ab"
            // returns false without changing the text.
            if (pos < 0 || pos > string_var.Length)
            {
                return false;
            }
            // A NUL cuts the text at pos, so ("abc", 1, '\0') gives "a"; any other char replaces
            // or appends through StringSetChar.
            string_var = (character == '\0') ? string_var.Substring(0, pos) : StringSetChar(string_var, pos, character);
            return true;
        }

        /// <summary>
        /// A length of 0 takes the rest of the text; a range past its end is cut to it.
        /// </summary>
        public string StringSubstr(string text, int start, int length = 0)
        {
            // A start at or past the end gives an empty string instead of throwing, but a negative
            // start still throws from Substring.
            if (start >= text.Length)
            {
                return "";
            }
            int rest = text.Length - start;
            // A length of 0 or less, or longer than what remains, takes the rest: ("hello", 1)
            // gives "ello" and ("hello", 3, 10) gives "lo".
            return text.Substring(start, (length <= 0 || length > rest) ? rest : length);
        }

        /// <summary>
        /// TrimStart and TrimEnd remove all Unicode white space, tabs and line breaks included.
        /// </summary>
        public string StringTrimLeft(string text) => text.TrimStart();
        public string StringTrimRight(string text) => text.TrimEnd();

        public bool StringAdd(ref string string_var, string add_substring)
        {
            // string += builds a new string and stores it back through the ref; null on either
            // side counts as empty.
            string_var += add_substring;
            return true;
        }

        public int StringBufferLen(string string_var) => StringLen(string_var);

        /// <summary>
        /// The comparison is culture-aware, not ordinal, and Math.Sign gives -1, 0 or 1, so ("a",
        /// "B", false) gives -1. A null string compares below any non-null one.
        /// </summary>
        public int StringCompare(string string1, string string2, bool case_sensitive = true) =>
            Math.Sign(string.Compare(string1, string2,
                case_sensitive ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase));

        public bool StringFill(ref string string_var, char character)
        {
            // Keeps the length and replaces every char, so "abc" with '*' gives "***".
            string_var = new string(character, string_var.Length);
            return true;
        }

        /// <summary>
        /// A 0 character leaves the string empty.
        /// </summary>
        public bool StringInit(out string string_var, int new_len = 0, char character = '\0')
        {
            // The NUL default gives "" whatever new_len is; any other char gives new_len copies,
            // so (3, '*') gives "***".
            string_var = (character == '\0') ? "" : new string(character, new_len);
            return true;
        }

        /// <summary>
        /// Returns the number of replacements, or -1 for an empty text to find.
        /// </summary>
        public int StringReplace(ref string str, string find, string replacement)
        {
            // An empty or null find returns -1 and leaves str unchanged.
            if (string.IsNullOrEmpty(find))
            {
                return -1;
            }
            // The number of replacements is the length removed divided by find's length. Replace
            // matches from the left without overlap, so "aaaa" with "aa" counts 4 / 2 = 2, and
            // "aaa" counts 1.
            int count = (str.Length - str.Replace(find, "").Length) / find.Length;
            str = str.Replace(find, replacement);
            return count;
        }

        public int StringSplit(string string_value, char separator, out string[] result)
        {
            // Empty parts are kept, so "a,,b" gives three items, and "" gives one empty item and
            // returns 1.
            result = string_value.Split(separator);
            return result.Length;
        }

        public bool StringToLower(ref string string_var)
        {
            // Invariant case mapping, so the result doesn't depend on the machine's culture.
            string_var = string_var.ToLowerInvariant();
            return true;
        }

        public bool StringToUpper(ref string string_var)
        {
            string_var = string_var.ToUpperInvariant();
            return true;
        }

        // --- stdlib

        private static readonly Dictionary<int, string> ErrorDescriptions = new Dictionary<int, string>
        {
            {0, "no error"}, {1, "no error, trade conditions not changed"}, {2, "common error"},
            {3, "invalid trade parameters"}, {4, "trade server is busy"}, {5, "old version of the client terminal"},
            {6, "no connection with trade server"}, {7, "not enough rights"}, {8, "too frequent requests"},
            {9, "malfunctional trade operation"}, {64, "account disabled"}, {65, "invalid account"},
            {128, "trade timeout"}, {129, "invalid price"}, {130, "invalid stops"}, {131, "invalid trade volume"},
            {132, "market is closed"}, {133, "trade is disabled"}, {134, "not enough money"},
            {135, "price changed"}, {136, "off quotes"}, {137, "broker is busy"}, {138, "requote"},
            {139, "order is locked"}, {140, "long positions only allowed"}, {141, "too many requests"},
            {145, "modification denied because order is too close to market"}, {146, "trade context is busy"},
            {147, "expirations are denied by broker"},
            {148, "amount of open and pending orders has reached the limit"}, {149, "hedging is prohibited"},
            {150, "prohibited by FIFO rules"}, {4000, "no error"}, {4001, "wrong function pointer"},
            {4002, "array index is out of range"}, {4003, "no memory for function call stack"},
            {4004, "recursive stack overflow"}, {4005, "not enough stack for parameter"},
            {4006, "no memory for parameter string"}, {4007, "no memory for temp string"},
            {4008, "non-initialized string"}, {4009, "non-initialized string in array"},
            {4010, "no memory for array string"}, {4011, "too long string"}, {4012, "remainder from zero divide"},
            {4013, "zero divide"}, {4014, "unknown command"}, {4015, "wrong jump"}, {4016, "non-initialized array"},
            {4017, "dll calls are not allowed"}, {4018, "cannot load library"}, {4019, "cannot call function"},
            {4020, "expert function calls are not allowed"},
            {4021, "not enough memory for temp string returned from function"}, {4022, "system is busy"},
            {4050, "invalid function parameters count"}, {4051, "invalid function parameter value"},
            {4052, "string function internal error"}, {4053, "some array error"},
            {4054, "incorrect series array using"}, {4055, "custom indicator error"},
            {4056, "arrays are incompatible"}, {4057, "global variables processing error"},
            {4058, "global variable not found"}, {4059, "function is not allowed in testing mode"},
            {4060, "function is not confirmed"}, {4061, "send mail error"}, {4062, "string parameter expected"},
            {4063, "integer parameter expected"}, {4064, "double parameter expected"},
            {4065, "array as parameter expected"}, {4066, "requested history data in update state"},
            {4067, "some error in trading function"}, {4099, "end of file"}, {4100, "some file error"},
            {4101, "wrong file name"}, {4102, "too many opened files"}, {4103, "cannot open file"},
            {4104, "incompatible access to a file"}, {4105, "no order selected"}, {4106, "unknown symbol"},
            {4107, "invalid price"}, {4108, "invalid ticket"}, {4109, "trade is not allowed"},
            {4110, "longs are not allowed"}, {4111, "shorts are not allowed"}, {4200, "object exists already"},
            {4201, "unknown object property"}, {4202, "object does not exist"}, {4203, "unknown object type"},
            {4204, "no object name"}, {4205, "object coordinates error"}, {4206, "no specified subwindow"},
            {4207, "some error in object function"},
        };

        public string ErrorDescription(int error_code)
        {
            string description;
            // Codes not in ErrorDescriptions give "unknown error"; 134 gives "not enough money"
            // and 4000 gives "no error".
            return ErrorDescriptions.TryGetValue(error_code, out description) ? description : "unknown error";
        }

        /// <summary>
        /// Gives a fully opaque colour; a component outside 0 to 255 makes Color.FromArgb throw
        /// ArgumentException.
        /// </summary>
        public Color RGB(int red_value, int green_value, int blue_value) =>
            Color.FromArgb(red_value, green_value, blue_value);

        /// <summary>
        /// True when the difference rounds to 0 at 8 digits. A difference of 4e-9 rounds to 0 and
        /// gives true, while 6e-9 rounds to 1e-8 and gives false.
        /// </summary>
        public bool CompareDoubles(double number1, double number2) => NormalizeDouble(number1 - number2, 8) == 0;

        /// <summary>
        /// Delegates to DoubleToStr, so (3.14159, 4) uses "F4" and gives "3.1416".
        /// </summary>
        public string DoubleToStrMorePrecision(double number, int precision) => DoubleToStr(number, precision);

        /// <summary>
        /// X8 pads to eight upper-case hex digits and shows negatives in two's complement, so 255
        /// gives "000000FF" and -1 gives "FFFFFFFF".
        /// </summary>
        public string IntegerToHexString(int integer_number) => integer_number.ToString("X8");
    }
}
