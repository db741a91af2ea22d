/*
 * Declares the operations that strategy code calls for prices, account and order data, files,
 * chart objects, indicators, time, strings and conversions, and marks the interface as a WCF
 * service contract. Only members whose method or property getter carries OperationContract become
 * remote operations. WCF requires every operation in a contract to have a unique name, so where a
 * name is overloaded at most one overload is marked, usually the one with the longest parameter
 * list. The other overloads, along with the generic and params helpers and many argument-only
 * helpers, can be called only on a local implementation. Parameterless readers such as OrderLots,
 * Day or SignalBaseGetDouble identify nothing in their signatures, so they depend on state that an
 * implementation keeps between calls.
 */
using System;

namespace BravaTro
{
    /// <summary>
    /// The Namespace argument becomes the XML namespace of the published contract and its messages,
    /// so changing it breaks every client generated from the existing metadata.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.bravatro.example/IMqlApi4/")]
    public interface IMqlApi {
        // --- Properties
        double Ask {
            [System.ServiceModel.OperationContractAttribute]
            get;
        }

        int Bars {
            [System.ServiceModel.OperationContractAttribute]
            get;
        }

        double Bid {
            [System.ServiceModel.OperationContractAttribute]
            get;
        }

        /// <summary>
        /// The series properties Close, High, Low, Open, Time and Volume have no attribute on their
        /// getters and return IMqlArray, so they stay outside the service contract and can be read
        /// only through a local implementation.
        /// </summary>
        IMqlArray<double> Close { get; }

        int Digits {
            [System.ServiceModel.OperationContractAttribute]
            get;
        }

        IMqlArray<double> High { get; }

        IMqlArray<double> Low { get; }

        IMqlArray<double> Open { get; }

        double Point {
            [System.ServiceModel.OperationContractAttribute]
            get;
        }

        /// <summary>
        /// This series is shaped like the price series but typed on System.DateTime, so the generic
        /// helpers below, such as ArraySize&lt;TValue&gt;, accept it with TValue bound to DateTime.
        /// </summary>
        IMqlArray<System.DateTime> Time { get; }

        IMqlArray<double> Volume { get; }
        
        // --- Methods
        [System.ServiceModel.OperationContractAttribute]
        double AccountBalance();

        [System.ServiceModel.OperationContractAttribute]
        double AccountCredit();

        [System.ServiceModel.OperationContractAttribute]
        string AccountCompany();

        [System.ServiceModel.OperationContractAttribute]
        string AccountCurrency();

        [System.ServiceModel.OperationContractAttribute]
        double AccountEquity();

        [System.ServiceModel.OperationContractAttribute]
        double AccountFreeMargin();

        /// <summary>
        /// Unlike the other Account readers, this one takes arguments. Because cmd is a bare int,
        /// the interface puts no limit on its values, and the caller must pass a code the
        /// implementation recognises.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double AccountFreeMarginCheck(string symbol, int cmd, double volume);

        [System.ServiceModel.OperationContractAttribute]
        double AccountFreeMarginMode();

        [System.ServiceModel.OperationContractAttribute]
        int AccountLeverage();

        [System.ServiceModel.OperationContractAttribute]
        double AccountMargin();

        [System.ServiceModel.OperationContractAttribute]
        string AccountName();

        [System.ServiceModel.OperationContractAttribute]
        int AccountNumber();

        [System.ServiceModel.OperationContractAttribute]
        double AccountProfit();

        [System.ServiceModel.OperationContractAttribute]
        string AccountServer();

        [System.ServiceModel.OperationContractAttribute]
        int AccountStopoutLevel();

        [System.ServiceModel.OperationContractAttribute]
        int AccountStopoutMode();

        /// <summary>
        /// The three AccountInfo readers each take only an int property_id and differ only in
        /// return type. Nothing in the signatures ties an id to its reader, so picking the reader
        /// whose type matches the property is left to the caller.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double AccountInfoDouble(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        long AccountInfoInteger(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        string AccountInfoString(int property_id);

        /// <summary>
        /// None of the Array helpers is marked, so they run only in-process. C# fills in optional
        /// values at the call site from the declared type of the reference, so these defaults apply
        /// whenever the call goes through IMqlApi, whatever defaults an implementation declares.
        /// </summary>
        int ArrayBsearch(double[] array, double value, int count = 0, int start = 0, int direction = 0);

        /// <summary>
        /// Both arrays are untyped System.Array, so the compiler does not check that their element
        /// types agree; any such check happens at run time inside the implementation.
        /// </summary>
        int ArrayCompare(Array array1, Array array2, int start1 = 0, int start2 = 0, int count = 0);

        /// <summary>
        /// The three ArrayCopy overloads cover Array to Array, IMqlArray to Array, and IMqlArray to
        /// IMqlArray. The last one uses one TValue for both sides, so copying an
        /// IMqlArray&lt;double&gt; into an IMqlArray&lt;DateTime&gt; does not compile.
        /// </summary>
        int ArrayCopy(Array dest, Array source, int start_dest = 0, 
            int start_source = 0, int count = 0);

        int ArrayCopy<TValue>(Array dest, IMqlArray<TValue> source, int start_dest = 0,
            int start_source = 0, int count = 0);

        int ArrayCopy<TValue>(IMqlArray<TValue> dest, IMqlArray<TValue> source, int start_dest = 0,
            int start_source = 0, int count = 0);        

        /// <summary>
        /// dest_array is an out parameter. The implementation must assign it on every normal
        /// return, and any array the caller held in that variable is replaced. The caller therefore
        /// never needs to allocate it first.
        /// </summary>
        int ArrayCopyRates(out double[,] dest_array, string symbol = null, int timeframe = 0);        

        /// <summary>
        /// The two ArrayCopySeries overloads differ only in the element type of the out array. The
        /// compiler picks one from the declared type of the variable passed with out: a double[]
        /// binds here, a DateTime[] binds to the next overload.
        /// </summary>
        int ArrayCopySeries(out double[] array, int series_index, string symbol = null, int timeframe = 0);

        int ArrayCopySeries(out DateTime[] array, int series_index, string symbol = null, int timeframe = 0);        

        int ArrayDimension(Array array);

        int ArrayDimension<TValue>(IMqlArray<TValue> array);

        bool ArrayGetAsSeries<TValue>(IMqlArray<TValue> array);

        /// <summary>
        /// The fill value is always a double, even for an Array of another element type. Converting
        /// it to the element type is left to the implementation.
        /// </summary>
        int ArrayInitialize(Array array, double value);

        /// <summary>
        /// value is typed Object, so a value-type argument is boxed at the call. Unlike most Array
        /// helpers here, start and count have no defaults and must always be given.
        /// </summary>
        void ArrayFill(Array array, int start, int count, Object value);

        bool ArrayIsSeries(Array array);

        bool ArrayIsSeries<TValue>(IMqlArray<TValue> array);

        /// <summary>
        /// ArrayMaximum and ArrayMinimum each come as a plain double[] overload and an
        /// IMqlArray&lt;double&gt; overload with the same defaults. Either kind of array is
        /// therefore searched with the same call shape.
        /// </summary>
        int ArrayMaximum(double[] array, int count = 0, int start = 0);

        int ArrayMaximum(IMqlArray<double> array, int count = 0, int start = 0);

        int ArrayMinimum(double[] array, int count = 0, int start = 0);

        int ArrayMinimum(IMqlArray<double> array, int count = 0, int start = 0);

        int ArrayRange(Array array, int range_index);

        int ArrayRange<TValue>(IMqlArray<TValue> array, int range_index);

        /// <summary>
        /// Resizing and series mode are declared only for IMqlArray, not for System.Array, because
        /// a System.Array keeps the length it was created with.
        /// </summary>
        int ArrayResize<TValue>(IMqlArray<TValue> array, int new_size);

        bool ArraySetAsSeries<TValue>(IMqlArray<TValue> array, bool set);

        int ArraySize(Array array);

        int ArraySize<TValue>(IMqlArray<TValue> array);

        int ArraySort(Array array, int count = 0, int start = 0, int sort_dir = 0);

        /// <summary>
        /// GetLastError, ResetLastError and SetUserError exchange only plain ints. The current
        /// error code therefore has to live in implementation state between calls rather than
        /// travel with each result.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int GetLastError();

        [System.ServiceModel.OperationContractAttribute]
        bool IsConnected();

        [System.ServiceModel.OperationContractAttribute]
        bool IsDemo();

        [System.ServiceModel.OperationContractAttribute]
        bool IsDllsAllowed();

        [System.ServiceModel.OperationContractAttribute]
        bool IsExpertEnabled();

        [System.ServiceModel.OperationContractAttribute]
        bool IsLibrariesAllowed();

        [System.ServiceModel.OperationContractAttribute]
        bool IsOptimization();

        [System.ServiceModel.OperationContractAttribute]
        bool IsStopped();

        [System.ServiceModel.OperationContractAttribute]
        bool IsTesting();

        [System.ServiceModel.OperationContractAttribute]
        bool IsTradeAllowed();

        [System.ServiceModel.OperationContractAttribute]
        bool IsTradeContextBusy();

        [System.ServiceModel.OperationContractAttribute]
        bool IsVisualMode();

        [System.ServiceModel.OperationContractAttribute]
        int UninitializeReason();

        [System.ServiceModel.OperationContractAttribute]
        int MQLInfoInteger(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        string MQLInfoString(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        int TerminalInfoInteger(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        double TerminalInfoDouble(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        string TerminalInfoString(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        string TerminalCompany();

        [System.ServiceModel.OperationContractAttribute]
        string TerminalName();

        [System.ServiceModel.OperationContractAttribute]
        string TerminalPath();

        /// <summary>
        /// Alert, Comment and Print each pair an unmarked params Object[] overload with a marked
        /// string overload. A call with exactly one string argument binds to the string form,
        /// because C# prefers an applicable overload in its normal form over a params expansion.
        /// Every other argument list goes to params and stays local.
        /// </summary>
        void Alert(params Object[] args);
        
        [System.ServiceModel.OperationContractAttribute]
        void Alert(string message);

        void Comment(params Object[] args);
        
        [System.ServiceModel.OperationContractAttribute]
        void Comment(string message);

        [System.ServiceModel.OperationContractAttribute]
        int GetTickCount();

        [System.ServiceModel.OperationContractAttribute]
        UInt64 GetMicrosecondCount();

        /// <summary>
        /// Only the three-argument MessageBox is published. The shorter overloads have no caption
        /// or flags in their signatures, so the implementation must choose those values itself.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int MessageBox(string text, string caption, int flags);

        int MessageBox(string text, string caption);

        int MessageBox(string text);

        [System.ServiceModel.OperationContractAttribute]
        void PlaySound(string filename);

        void Print(params Object[] args);
        
        [System.ServiceModel.OperationContractAttribute]
        void Print(string message);

        [System.ServiceModel.OperationContractAttribute]
        bool ResourceCreate(string resource_name, string path);

        [System.ServiceModel.OperationContractAttribute]
        bool ResourceFree(string resource_name);

        [System.ServiceModel.OperationContractAttribute]
        bool ResourceSave(string resource_name, string file_name);

        [System.ServiceModel.OperationContractAttribute]
        bool SendFTP(string filename, string ftp_path);

        /// <summary>
        /// Only the two-argument SendFTP is published; this overload has no ftp_path, so the
        /// implementation decides where the file goes.
        /// </summary>
        bool SendFTP(string filename);

        [System.ServiceModel.OperationContractAttribute]
        void SendMail(string subject, string some_text);

        [System.ServiceModel.OperationContractAttribute]
        bool SendNotification(string message);

        /// <summary>
        /// Sleep and DebugBreak carry no attribute, so a remote client cannot invoke them; they act
        /// only in the process that holds the implementation.
        /// </summary>
        void Sleep(int milliseconds);

        void DebugBreak();

        [System.ServiceModel.OperationContractAttribute]
        void ExpertRemove();

        /// <summary>
        /// The default of 0 is a C# call-site value, not part of the published messages. A client
        /// compiled against this interface still sends an explicit period in every request.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int PeriodSeconds(int period = 0);

        [System.ServiceModel.OperationContractAttribute]
        void ResetLastError();

        [System.ServiceModel.OperationContractAttribute]
        void SetUserError(int user_error);

        [System.ServiceModel.OperationContractAttribute]
        bool TerminalClose(int ret_code);

        [System.ServiceModel.OperationContractAttribute]
        double TesterStatistics(int statistic_id);

        /// <summary>
        /// CharToStr and CharToString have identical signatures under two names. So do the
        /// DoubleToStr, StrToDouble, StrToInteger, StrToTime and TimeToStr pairs below. An
        /// implementation must supply both names of each pair, even if one simply forwards to the
        /// other.
        /// </summary>
        string CharToStr(int char_code);

        string CharToString(int char_code);

        string DoubleToStr(double value, int digits);

        string DoubleToString(double value, int digits);

        /// <summary>
        /// The result is still a double, so it can round only to the nearest representable binary
        /// value, not to an exact decimal with that many digits.
        /// </summary>
        double NormalizeDouble(double value, int digits);

        double StrToDouble(string value);

        double StringToDouble(string value);

        int StrToInteger(string value);

        int StringToInteger(string value);

        DateTime StrToTime(string value);

        DateTime StringToTime(string value);

        /// <summary>
        /// TimeToStr and TimeToString both default mode to 3. The two names stay interchangeable
        /// for callers that omit mode only while these two defaults are kept equal.
        /// </summary>
        string TimeToStr(DateTime value, int mode = 3);

        string TimeToString(DateTime value, int mode = 3);

        /// <summary>
        /// The parameter is System.Enum, so any enum value can be passed, and it is boxed on the
        /// way in.
        /// </summary>
        string EnumToString(Enum value);

        /// <summary>
        /// number is Int64, so int arguments widen to it implicitly. fill_symbol is a char, which
        /// can have a compile-time default such as ' '.
        /// </summary>
        string IntegerToString(Int64 number, int str_len = 0, char fill_symbol = ' ');

        /// <summary>
        /// The Short functions work in C# char, a 16-bit UTF-16 unit, while CharArrayToString and
        /// StringToCharArray below work in byte arrays and take a codepage for the conversion.
        /// </summary>
        string ShortToString(char symbol_code);
        
        String ShortArrayToString(char[] array, int start = 0, int count = -1);

        /// <summary>
        /// array is passed by ref, so the implementation can replace it, for example with a longer
        /// array, and the caller's variable then refers to the new array after the call.
        /// </summary>
        int StringToShortArray(String text_string, ref char[] array, int start = 0, int count = -1);

        string CharArrayToString(byte[] array, int start = 0, int count = -1, UInt32 codepage = 0);

        int StringToCharArray(string text_string, ref byte[] array, int start = 0, int count = -1, 
            UInt32 codepage = 0);

        /// <summary>
        /// alpha is a byte, so 255, its largest value and the default here, is the highest alpha a
        /// caller can pass.
        /// </summary>
        UInt32 ColorToARGB(System.Drawing.Color clr, byte alpha = 255);

        String ColorToString(System.Drawing.Color color_value, bool color_name = false);

        System.Drawing.Color StringToColor(String color_string);

        /// <summary>
        /// IndicatorBuffers through SetLevelValue return void, so a caller gets no success flag
        /// from them. The three IndicatorSet methods further down return bool instead.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        void IndicatorBuffers(int count);

        [System.ServiceModel.OperationContractAttribute]
        int IndicatorCounted();

        [System.ServiceModel.OperationContractAttribute]
        void IndicatorDigits(int digits);

        [System.ServiceModel.OperationContractAttribute]
        void IndicatorShortName(string name);

        [System.ServiceModel.OperationContractAttribute]
        void SetIndexArrow(int index, int code);

        [System.ServiceModel.OperationContractAttribute]
        void SetIndexDrawBegin(int index, int begin);

        [System.ServiceModel.OperationContractAttribute]
        void SetIndexEmptyValue(int index, double value);

        [System.ServiceModel.OperationContractAttribute]
        void SetIndexLabel(int index, string text);

        [System.ServiceModel.OperationContractAttribute]
        void SetIndexShift(int index, int shift);

        /// <summary>
        /// Only this five-argument SetIndexStyle with a System.Drawing.Color is published. The
        /// two-, three- and four-argument overloads below leave style, width or colour to the
        /// implementation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        void SetIndexStyle(int index, int type, int style, int width, System.Drawing.Color clr);

        void SetIndexStyle(int index, int type);

        void SetIndexStyle(int index, int type, int style);

        void SetIndexStyle(int index, int type, int style, int width);

        [System.ServiceModel.OperationContractAttribute]
        void SetLevelStyle(int draw_style, int line_width, System.Drawing.Color clr);

        /// <summary>
        /// SetLevelStyle follows the same pattern as SetIndexStyle: the overload without a colour
        /// is local only, so a remote caller always sends one.
        /// </summary>
        void SetLevelStyle(int draw_style, int line_width);

        [System.ServiceModel.OperationContractAttribute]
        void SetLevelValue(int level, double value);

        /// <summary>
        /// prop_modifier has no default in the IndicatorSet methods, whereas the ObjectGet readers
        /// further down default it to 0. Callers here must always pass it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool IndicatorSetDouble(int prop_id, int prop_modifier, double prop_value);

        [System.ServiceModel.OperationContractAttribute]
        bool IndicatorSetInteger(int prop_id, int prop_modifier, int prop_value);

        [System.ServiceModel.OperationContractAttribute]
        bool IndicatorSetString(int prop_id, int prop_modifier, string prop_value);

        /// <summary>
        /// Day through Year and Seconds take no date, so their value comes from a time the
        /// implementation holds. The TimeDay to TimeYear variants take the DateTime explicitly and
        /// are unmarked, so a remote client must compute those locally.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int Day();

        [System.ServiceModel.OperationContractAttribute]
        int DayOfWeek();

        [System.ServiceModel.OperationContractAttribute]
        int DayOfYear();

        [System.ServiceModel.OperationContractAttribute]
        int Hour();

        [System.ServiceModel.OperationContractAttribute]
        int Minute();

        [System.ServiceModel.OperationContractAttribute]
        int Month();

        [System.ServiceModel.OperationContractAttribute]
        int Seconds();

        /// <summary>
        /// These readers return System.DateTime, whose Kind this signature leaves open. Code
        /// comparing values from TimeCurrent, TimeLocal and TimeGMT should not rely on Kind to tell
        /// them apart.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        DateTime TimeCurrent();

        int TimeDay(DateTime date);

        int TimeDayOfWeek(DateTime date);

        int TimeDayOfYear(DateTime date);

        int TimeHour(DateTime time);

        [System.ServiceModel.OperationContractAttribute]
        DateTime TimeLocal();

        int TimeMinute(DateTime time);

        int TimeMonth(DateTime time);

        int TimeSeconds(DateTime time);

        int TimeYear(DateTime time);

        [System.ServiceModel.OperationContractAttribute]
        int Year();

        // from datetime.mqh
        [System.ServiceModel.OperationContractAttribute]
        DateTime TimeGMT();

        [System.ServiceModel.OperationContractAttribute]
        int TimeDaylightSavings();

        [System.ServiceModel.OperationContractAttribute]
        int TimeGMTOffset();

        /// <summary>
        /// The file calls identify an open file only by the int handle returned from FileOpen or
        /// FileOpenHistory. Nothing in the types stops a caller from passing a handle again after
        /// FileClose.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        void FileClose(int handle);

        [System.ServiceModel.OperationContractAttribute]
        void FileDelete(string filename);

        [System.ServiceModel.OperationContractAttribute]
        void FileFlush(int handle);

        [System.ServiceModel.OperationContractAttribute]
        bool FileIsEnding(int handle);

        [System.ServiceModel.OperationContractAttribute]
        bool FileIsLineEnding(int handle);

        /// <summary>
        /// Only the form with a delimiter is published. The two-argument overload has no delimiter
        /// parameter, so the implementation supplies one.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int FileOpen(string filename, int mode, int delimiter);

        int FileOpen(string filename, int mode);

        [System.ServiceModel.OperationContractAttribute]
        int FileOpenHistory(string filename, int mode, int delimiter);

        int FileOpenHistory(string filename, int mode);

        /// <summary>
        /// size has no default here; the one-argument overload leaves it to the implementation.
        /// FileReadInteger, FileReadString, FileWriteDouble and FileWriteInteger are split the same
        /// way, and only the sized forms are remote.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double FileReadDouble(int handle, int size);

        double FileReadDouble(int handle);

        [System.ServiceModel.OperationContractAttribute]
        int FileReadInteger(int handle, int size);

        int FileReadInteger(int handle);

        [System.ServiceModel.OperationContractAttribute]
        double FileReadNumber(int handle);

        [System.ServiceModel.OperationContractAttribute]
        string FileReadString(int handle, int length);

        string FileReadString(int handle);

        [System.ServiceModel.OperationContractAttribute]
        bool FileReadBool(int file_handle);

        [System.ServiceModel.OperationContractAttribute]
        DateTime FileReadDatetime(int file_handle);

        [System.ServiceModel.OperationContractAttribute]
        float FileReadFloat(int file_handle);

        [System.ServiceModel.OperationContractAttribute]
        Int64 FileReadLong(int file_handle);

        /// <summary>
        /// offset is an int, and FileSize and FileTell also return int. Positions and sizes beyond
        /// int.MaxValue bytes therefore cannot be expressed through these calls.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool FileSeek(int handle, int offset, int origin);

        [System.ServiceModel.OperationContractAttribute]
        int FileSize(int handle);

        [System.ServiceModel.OperationContractAttribute]
        int FileTell(int handle);

        /// <summary>
        /// Each marked method needs its own operation name, so the double and int writers are
        /// published as FileWriteArrayOfDouble and FileWriteArrayOfInteger. The FileWriteArray
        /// overloads for double, int, bool and Color share one name and stay local.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int FileWriteArrayOfDouble(int handle, double[] array, int start, int count);

        int FileWriteArray(int handle, double[] array, int start, int count);

        [System.ServiceModel.OperationContractAttribute]
        int FileWriteArrayOfInteger(int handle, int[] array, int start, int count);

        int FileWriteArray(int handle, int[] array, int start, int count);

        int FileWriteArray(int handle, bool[] array, int start, int count);

        int FileWriteArray(int handle, System.Drawing.Color[] array, int start, int count);

        [System.ServiceModel.OperationContractAttribute]
        int FileWriteDouble(int handle, double value, int size);

        int FileWriteDouble(int handle, double value);

        [System.ServiceModel.OperationContractAttribute]
        int FileWriteInteger(int handle, int value, int size);

        int FileWriteInteger(int handle, int value);

        [System.ServiceModel.OperationContractAttribute]
        int FileWriteString(int handle, string value, int length);

        /// <summary>
        /// Unlike FileWriteDouble and FileWriteInteger, the float and long writers take no size, so
        /// their widths are fixed by the value type alone.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int FileWriteFloat(int file_handle, float value);

        [System.ServiceModel.OperationContractAttribute]
        int FileWriteLong(int file_handle, Int64 value);

        // from filesystem.mqh

        [System.ServiceModel.OperationContractAttribute]
        Int64 FileGetInteger(string file_name, int property_id, 
            bool common_folder = false);

        /// <summary>
        /// This method has a separate name instead of overloading FileGetInteger on an int, so both
        /// stay reachable as distinct operations. Note that FileGetInteger takes a bool
        /// common_folder while the other file and folder calls take an int common_flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        Int64 FileGetIntegerByHandle(int file_handle, int property_id);

        [System.ServiceModel.OperationContractAttribute]
        bool FileIsExist(string file_name, int common_flag = 0);

        /// <summary>
        /// common_flag and mode_flags are plain ints with no defaults in FileCopy and FileMove, so
        /// callers must pass both, even when they want no option set.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool FileCopy(String src_file_name, int common_flag, 
            String dst_file_name, int mode_flags);

        [System.ServiceModel.OperationContractAttribute]
        bool FileMove(String src_file_name, int common_flag, 
            String dst_file_name, int mode_flags);

        [System.ServiceModel.OperationContractAttribute]
        bool FolderCreate(string folder_name, int common_flag = 0);

        [System.ServiceModel.OperationContractAttribute]
        bool FolderDelete(string folder_name, int common_flag = 0);

        [System.ServiceModel.OperationContractAttribute]
        bool FolderClean(string folder_name, int common_flag = 0);

        // from globals.mqh

        [System.ServiceModel.OperationContractAttribute]
        bool GlobalVariableCheck(string name);

        [System.ServiceModel.OperationContractAttribute]
        bool GlobalVariableDel(string name);

        /// <summary>
        /// The result is a bare double, so the return alone cannot tell a missing name apart from a
        /// stored value; GlobalVariableCheck is the separate call that answers existence.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double GlobalVariableGet(string name);

        [System.ServiceModel.OperationContractAttribute]
        string GlobalVariableName(int index);

        [System.ServiceModel.OperationContractAttribute]
        DateTime GlobalVariableSet(string name, double value);

        /// <summary>
        /// The new value and check_value arrive in one call, so a caller needs no separate
        /// GlobalVariableGet round trip before setting.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool GlobalVariableSetOnCondition(string name, double value, double check_value);

        /// <summary>
        /// Only the overload with a prefix is published; the parameterless one is local, so a
        /// remote client must send a prefix explicitly.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int GlobalVariablesDeleteAll(string prefix_name);

        int GlobalVariablesDeleteAll();

        [System.ServiceModel.OperationContractAttribute]
        int GlobalVariablesTotal();

        [System.ServiceModel.OperationContractAttribute]
        DateTime GlobalVariableTime(string name);

        [System.ServiceModel.OperationContractAttribute]
        void GlobalVariablesFlush();

        [System.ServiceModel.OperationContractAttribute]
        bool GlobalVariableTemp(string name);

        // from mathematics.mqh

        double MathAbs(double value);

        /// <summary>
        /// Of the math helpers, only MathRand and MathSrand carry the attribute. Over WCF, seeding
        /// and drawing random numbers both go to the service, while every other math function runs
        /// only in-process.
        /// </summary>
        double MathArccos(double x);

        double MathArcsin(double x);

        double MathArctan(double x);

        double MathCeil(double x);

        double MathCos(double value);

        double MathExp(double d);

        double MathFloor(double x);

        double MathLog(double x);

        double MathMax(double value1, double value2);

        double MathMin(double value1, double value2);

        double MathMod(double value, double value2);

        double MathPow(double baseValue, double exponent);

        [System.ServiceModel.OperationContractAttribute]
        int MathRand();

        double MathRound(double value);

        double MathSin(double value);

        double MathSqrt(double x);

        [System.ServiceModel.OperationContractAttribute]
        void MathSrand(int seed);

        double MathTan(double x);

        bool MathIsValidNumber(double number);

        // from object.mqh

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectCreate(string name, int type, int window, DateTime time1,
                    double price1, DateTime time2, double price2,
                    DateTime time3, double price3);

        /// <summary>
        /// Only the nine-argument ObjectCreate is published. The shorter overloads stop after
        /// price1, time2, price2 or time3, leaving the remaining anchor values to the
        /// implementation.
        /// </summary>
        bool ObjectCreate(string name, int type, int window, DateTime time1,
                    double price1);

        bool ObjectCreate(string name, int type, int window, DateTime time1,
                    double price1, DateTime time2);

        bool ObjectCreate(string name, int type, int window, DateTime time1,
                    double price1, DateTime time2, double price2);

        bool ObjectCreate(string name, int type, int window, DateTime time1,
                    double price1, DateTime time2, double price2, DateTime time3);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectDelete(string name);

        [System.ServiceModel.OperationContractAttribute]
        string ObjectDescription(string name);

        [System.ServiceModel.OperationContractAttribute]
        int ObjectFind(string name);

        /// <summary>
        /// ObjectGet always returns a double, but ObjectSet accepts double, DateTime, Color or
        /// bool, and only the double setter is published. A remote client must therefore express
        /// any other kind of value as a double itself.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double ObjectGet(string name, int index);

        [System.ServiceModel.OperationContractAttribute]
        string ObjectGetFiboDescription(string name, int index);

        [System.ServiceModel.OperationContractAttribute]
        int ObjectGetShiftByValue(string name, double value);

        [System.ServiceModel.OperationContractAttribute]
        double ObjectGetValueByShift(string name, int shift);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectMove(string name, int point, DateTime time1, double price1);

        [System.ServiceModel.OperationContractAttribute]
        string ObjectName(int index);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectSet(string name, int index, double value);

        bool ObjectSet(string name, int index, DateTime value);

        bool ObjectSet(string name, int index, System.Drawing.Color value);

        bool ObjectSet(string name, int index, bool value);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectSetFiboDescription(string name, int index, string text);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectSetText(string name, string text, int font_size, string font, System.Drawing.Color text_color);

        /// <summary>
        /// The shorter ObjectSetText overloads drop the colour, and then the font; only the form
        /// with both is remote.
        /// </summary>
        bool ObjectSetText(string name, string text, int font_size);

        bool ObjectSetText(string name, string text, int font_size, string font);

        [System.ServiceModel.OperationContractAttribute]
        int ObjectType(string name);

        [System.ServiceModel.OperationContractAttribute]
        int ObjectsDeleteAll(int window, int type);

        /// <summary>
        /// ObjectsDeleteAll and ObjectsTotal publish only their fullest forms. The overloads with
        /// fewer arguments leave window or type to the implementation.
        /// </summary>
        int ObjectsDeleteAll();

        int ObjectsDeleteAll(int window);

        [System.ServiceModel.OperationContractAttribute]
        int ObjectsTotal(int type);

        int ObjectsTotal();

        [System.ServiceModel.OperationContractAttribute]
        DateTime ObjectGetTimeByValue(string object_name, double value, int line_id = 0);

        /// <summary>
        /// Unlike ObjectGetTimeByValue just above, this reader takes a chart_id. The two lookups
        /// are therefore not symmetric in how they locate the object.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double ObjectGetValueByTime(long chart_id, string object_name, DateTime time, int line_id = 0);

        /// <summary>
        /// The ObjectGet readers default prop_modifier to 0, but the matching ObjectSet writers
        /// require it, so a read and a write of the same property are written with different
        /// argument counts.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double ObjectGetDouble(Int64 chart_id, string object_name, int prop_id, int prop_modifier = 0);

        [System.ServiceModel.OperationContractAttribute]
        Int64 ObjectGetInteger(Int64 chart_id, string object_name, int prop_id, int prop_modifier = 0);

        [System.ServiceModel.OperationContractAttribute]
        String ObjectGetString(Int64 chart_id, string object_name, int prop_id, int prop_modifier = 0);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectSetDouble(Int64 chart_id, String object_name, int prop_id, int prop_modifier, double prop_value);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectSetInteger(Int64 chart_id, String object_name, int prop_id, int prop_modifier, Int64 prop_value);

        [System.ServiceModel.OperationContractAttribute]
        bool ObjectSetString(Int64 chart_id, String object_name, int prop_id, int prop_modifier, String prop_value);

        [System.ServiceModel.OperationContractAttribute]
        bool TextSetFont(string name, int size, int flags = 0, int orientation = 0);

        // from string.mqh

        string StringConcatenate(params Object[] args);

        /// <summary>
        /// None of the string helpers is marked, so they run in-process. Several take the string by
        /// ref because C# strings are immutable: a change reaches the caller only by replacing the
        /// variable.
        /// </summary>
        int StringFind(string text, string matched_text, int start = 0);

        char StringGetChar(string text, int pos);

        char StringGetCharacter(string text, int pos);

        int StringLen(string text);

        /// <summary>
        /// text is passed by value, so StringSetChar cannot alter the caller's string. The changed
        /// text exists only in the returned string, which the caller must keep. StringSetCharacter
        /// below writes through ref and returns only a bool.
        /// </summary>
        string StringSetChar(string text, int pos, char value);

        bool StringSetCharacter(ref string string_var, int pos, char character);

        string StringSubstr(string text, int start, int length = 0);

        string StringTrimLeft(string text);

        string StringTrimRight(string text);

        /// <summary>
        /// string_var is passed by ref, so a true result means the caller's variable now holds a
        /// new, longer string object, not an extended version of the old one.
        /// </summary>
        bool StringAdd(ref string string_var, string add_substring);

        int StringBufferLen(string string_var);

        int StringCompare(string string1, string string2, bool case_sensitive = true);

        bool StringFill(ref string string_var, char character);

        /// <summary>
        /// string_var is an out parameter, so its previous value is never read and the
        /// implementation must assign it. character defaults to the null char '\0'.
        /// </summary>
        bool StringInit(out string string_var, int new_len = 0, 
            char character = '\0');

        /// <summary>
        /// The count comes back as the int result, while the rewritten text comes back through the
        /// ref parameter, so both outcomes are available from one call.
        /// </summary>
        int StringReplace(ref string str, string find, string replacement);

        /// <summary>
        /// result is an out parameter and is assigned on every normal return. separator is a single
        /// char, so a delimiter of more than one character cannot be expressed.
        /// </summary>
        int StringSplit(string string_value, char separator, out string[] result);

        bool StringToLower(ref string string_var);

        bool StringToUpper(ref string string_var);

        // from indicators.mqh

        [System.ServiceModel.OperationContractAttribute]
        double iAC(string symbol, int timeframe, int shift);

        /// <summary>
        /// Every indicator reader from iAC to iWPR returns one double for one shift value. Reading
        /// n bars of an indicator remotely therefore costs n operation calls.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double iAD(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iADX(string symbol, int timeframe, int period, int applied_price, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iAO(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iATR(string symbol, int timeframe, int period, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iAlligator(string symbol, int timeframe, int jaw_period, int jaw_shift, 
            int teeth_period, int teeth_shift, int lips_period, int lips_shift, 
            int ma_method, int applied_price, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iBWMFI(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iBands(string symbol, int timeframe, int period, double deviation,
            int bands_shift, int applied_price, int mode, int shift);

        /// <summary>
        /// The OnArray variants are marked and take a plain double[] plus total. The whole array is
        /// serialized into every request, unlike the IMqlArray helpers, which cannot be called
        /// remotely at all.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double iBandsOnArray(double[] array, int total, int period, double deviation, 
            int bands_shift, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iBearsPower(string symbol, int timeframe, int period, 
            int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iBullsPower(string symbol, int timeframe, int period,
            int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iCCI(string symbol, int timeframe, int period, int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iCCIOnArray(double[] array, int total, int period, int shift);

        /// <summary>
        /// This iCustom passes no extra indicator parameter. Single-parameter remote calls use the
        /// separately named iCustomWithIntegerParameter, iCustomWithStringParameter,
        /// iCustomWithDoubleParameter and iCustomWithDateTimeParameter operations, because
        /// overloads cannot share one operation name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double iCustom(string symbol, int timeframe, string name, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iCustomWithIntegerParameter(string symbol, int timeframe, string name, 
            int param, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iCustomWithStringParameter(string symbol, int timeframe, string name,
             string param, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iCustomWithDoubleParameter(string symbol, int timeframe, string name, 
            double param, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iCustomWithDateTimeParameter(string symbol, int timeframe, string name,
            DateTime param, int mode, int shift);

        /// <summary>
        /// These typed iCustom overloads stay local. C# chooses among them by the static type of
        /// param, so an int literal such as 5 binds to the int overload rather than the double one.
        /// </summary>
        double iCustom(string symbol, int timeframe, string name, int param, 
            int mode, int shift);

        double iCustom(string symbol, int timeframe, string name, bool param,
            int mode, int shift);

        double iCustom(string symbol, int timeframe, string name, string param,
            int mode, int shift);

        double iCustom(string symbol, int timeframe, string name, double param, 
            int mode, int shift);

        double iCustom(string symbol, int timeframe, string name, DateTime param,
            int mode, int shift);

        double iCustom(string symbol, int timeframe, string name, 
            System.Drawing.Color param, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iDeMarker(string symbol, int timeframe, int period, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iEnvelopes(string symbol, int timeframe, int ma_period,
            int ma_method, int ma_shift, int applied_price, double deviation,
            int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iEnvelopesOnArray(double[] array, int total, 
            int ma_period, int ma_method, int ma_shift, double deviation,
            int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iForce(string symbol, int timeframe, int period, int ma_method, 
            int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iFractals(string symbol, int timeframe, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iGator(string symbol, int timeframe, int jaw_period, int jaw_shift, 
            int teeth_period, int teeth_shift, int lips_period, int lips_shift, 
            int ma_method, int applied_price, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iIchimoku(string symbol, int timeframe, int tenkan_sen, int kijun_sen, 
            int senkou_span_b, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iMA(string symbol, int timeframe, int period, int ma_shift,
            int ma_method, int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iMACD(string symbol, int timeframe, int fast_ema_period, int slow_ema_period,
            int signal_period, int applied_price, int mode, int shift);

        /// <summary>
        /// ma_method is a bare int, as in iMA and the Envelopes and StdDev readers, so the compiler
        /// cannot check that its value is one the implementation handles.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double iMAOnArray(double[] array, int total, int period, int ma_shift, int ma_method, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iMFI(string symbol, int timeframe, int period, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iMomentum(string symbol, int timeframe, int period, int applied_price,
            int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iMomentumOnArray(double[] array, int total, int period, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iOBV(string symbol, int timeframe, int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iOsMA(string symbol, int timeframe, int fast_ema_period, int slow_ema_period,
            int signal_period, int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iRSI(string symbol, int timeframe, int period, int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iRSIOnArray(double[] array, int total, int period, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iRVI(string symbol, int timeframe, int period, int mode, int shift);

        /// <summary>
        /// step and maximum are the only non-integer tuning values among the symbol-based indicator
        /// readers, apart from the deviation arguments of the Bands and Envelopes readers.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double iSAR(string symbol, int timeframe, double step, double maximum, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iStdDev(string symbol, int timeframe, int ma_period, int ma_shift, 
            int ma_method, int applied_price, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iStdDevOnArray(double[] array, int total, int ma_period, int ma_shift, 
            int ma_method, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iStochastic(string symbol, int timeframe, int kperiod, int dperiod, 
            int slowing, int method, int price_field, int mode, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iWPR(string symbol, int timeframe, int period, int shift);

        // from seriesinfo.mqh

        [System.ServiceModel.OperationContractAttribute]
        int iBarShift(string symbol, int timeframe, DateTime time, bool exact);

        /// <summary>
        /// This overload leaves exact to the implementation; only the form that states exact
        /// explicitly is published.
        /// </summary>
        int iBarShift(string symbol, int timeframe, DateTime time);

        [System.ServiceModel.OperationContractAttribute]
        int BarsInInterval(string symbol, int timeframe, DateTime start_time, DateTime stop_time);
        
        [System.ServiceModel.OperationContractAttribute]
        int iBars(string symbol, int timeframe);

        [System.ServiceModel.OperationContractAttribute]
        double iClose(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        double iHigh(string symbol, int timeframe, int shift);

        /// <summary>
        /// The shorter iHighest and iLowest forms drop start, and then count, from the end of the
        /// list. Because these are separate overloads rather than optional parameters, the omitted
        /// values come from the implementation, not from C# defaults.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int iHighest(string symbol, int timeframe, int type, int count, int start);

        int iHighest(string symbol, int timeframe, int type);

        int iHighest(string symbol, int timeframe, int type, int count);

        [System.ServiceModel.OperationContractAttribute]
        double iLow(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        int iLowest(string symbol, int timeframe, int type, int count, int start);

        int iLowest(string symbol, int timeframe, int type);

        int iLowest(string symbol, int timeframe, int type, int count);

        [System.ServiceModel.OperationContractAttribute]
        double iOpen(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        DateTime iTime(string symbol, int timeframe, int shift);

        /// <summary>
        /// Volume comes back as a double here, matching the element type of the Volume series
        /// property.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double iVolume(string symbol, int timeframe, int shift);

        [System.ServiceModel.OperationContractAttribute]
        Int64 SeriesInfoInteger(string symbol_name, int timeframe, int prop_id);

        // from trade.mqh

        [System.ServiceModel.OperationContractAttribute]
        bool OrderClose(int ticket, double lots, double price, int slippage, System.Drawing.Color Color);

        /// <summary>
        /// The trade overloads without a trailing System.Drawing.Color (OrderClose, OrderCloseBy,
        /// OrderDelete and OrderModify) are local only, so a remote caller always sends a colour.
        /// </summary>
        bool OrderClose(int ticket, double lots, double price, int slippage);

        [System.ServiceModel.OperationContractAttribute]
        bool OrderCloseBy(int ticket, int opposite, System.Drawing.Color Color);

        bool OrderCloseBy(int ticket, int opposite);

        /// <summary>
        /// OrderClosePrice and the other parameterless Order readers below take no ticket or index.
        /// They must act on an order chosen by an earlier call, such as OrderSelect, since nothing
        /// in their own signatures identifies one.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        double OrderClosePrice();

        [System.ServiceModel.OperationContractAttribute]
        DateTime OrderCloseTime();

        [System.ServiceModel.OperationContractAttribute]
        string OrderComment();

        [System.ServiceModel.OperationContractAttribute]
        double OrderCommission();

        [System.ServiceModel.OperationContractAttribute]
        bool OrderDelete(int ticket, System.Drawing.Color Color);

        bool OrderDelete(int ticket);

        [System.ServiceModel.OperationContractAttribute]
        DateTime OrderExpiration();

        [System.ServiceModel.OperationContractAttribute]
        double OrderLots();

        [System.ServiceModel.OperationContractAttribute]
        int OrderMagicNumber();

        [System.ServiceModel.OperationContractAttribute]
        bool OrderModify(int ticket, double price, double stoploss, double takeprofit, DateTime expiration, 
            System.Drawing.Color arrow_color);

        bool OrderModify(int ticket, double price, double stoploss, double takeprofit, DateTime expiration);

        [System.ServiceModel.OperationContractAttribute]
        double OrderOpenPrice();

        [System.ServiceModel.OperationContractAttribute]
        DateTime OrderOpenTime();

        [System.ServiceModel.OperationContractAttribute]
        void OrderPrint();

        [System.ServiceModel.OperationContractAttribute]
        double OrderProfit();

        [System.ServiceModel.OperationContractAttribute]
        bool OrderSelect(int index, int select, int pool);

        /// <summary>
        /// The two-argument OrderSelect leaves pool to the implementation; only the three-argument
        /// form crosses the service boundary.
        /// </summary>
        bool OrderSelect(int index, int select);

        [System.ServiceModel.OperationContractAttribute]
        int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, 
            double takeprofit, string comment, int magic, DateTime expiration, System.Drawing.Color arrow_color);

        /// <summary>
        /// The shorter OrderSend overloads stop after takeprofit, comment, magic or expiration.
        /// Only the full eleven-argument form is published, so a remote caller supplies comment,
        /// magic, expiration and arrow_color on every send.
        /// </summary>
        int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, 
            double takeprofit);

        int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, 
            double takeprofit, string comment);

        int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, 
            double takeprofit, string comment, int magic);

        int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, 
            double takeprofit, string comment, int magic, DateTime expiration);

        [System.ServiceModel.OperationContractAttribute]
        double OrderStopLoss();

        [System.ServiceModel.OperationContractAttribute]
        double OrderSwap();

        [System.ServiceModel.OperationContractAttribute]
        string OrderSymbol();

        [System.ServiceModel.OperationContractAttribute]
        double OrderTakeProfit();

        [System.ServiceModel.OperationContractAttribute]
        int OrderTicket();

        [System.ServiceModel.OperationContractAttribute]
        int OrderType();

        [System.ServiceModel.OperationContractAttribute]
        int OrdersHistoryTotal();

        [System.ServiceModel.OperationContractAttribute]
        int OrdersTotal();

        [System.ServiceModel.OperationContractAttribute]
        void HideTestIndicators(bool hide);

        /// <summary>
        /// Period and Symbol take no chart id, unlike ChartPeriod and ChartSymbol, which default
        /// chart_id to 0. These two read whatever chart or symbol the implementation treats as
        /// current.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int Period();

        [System.ServiceModel.OperationContractAttribute]
        bool RefreshRates();

        [System.ServiceModel.OperationContractAttribute]
        string Symbol();

        [System.ServiceModel.OperationContractAttribute]
        int WindowBarsPerChart();

        [System.ServiceModel.OperationContractAttribute]
        string WindowExpertName();

        [System.ServiceModel.OperationContractAttribute]
        int WindowFind(string name);

        [System.ServiceModel.OperationContractAttribute]        
        int WindowFirstVisibleBar();

        [System.ServiceModel.OperationContractAttribute]        
        int WindowHandle(string symbol, int timeframe);

        [System.ServiceModel.OperationContractAttribute]        
        bool WindowIsVisible(int index);

        [System.ServiceModel.OperationContractAttribute]        
        int WindowOnDropped();

        [System.ServiceModel.OperationContractAttribute]        
        double WindowPriceMax(int index);

        /// <summary>
        /// The parameterless WindowPriceMax and WindowPriceMin are local; a remote client must pass
        /// the window index explicitly.
        /// </summary>
        double WindowPriceMax();

        [System.ServiceModel.OperationContractAttribute]        
        double WindowPriceMin(int index);

        double WindowPriceMin();

        [System.ServiceModel.OperationContractAttribute]        
        double WindowPriceOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        void WindowRedraw();

        [System.ServiceModel.OperationContractAttribute]
        bool WindowScreenShot(string filename, int size_x, int size_y, int start_bar, 
            int chart_scale, int chart_mode);

        /// <summary>
        /// The shorter WindowScreenShot overloads drop chart_mode, chart_scale and start_bar from
        /// the end. Only the six-argument form is remote.
        /// </summary>
        bool WindowScreenShot(string filename, int size_x, int size_y);

        bool WindowScreenShot(string filename, int size_x, int size_y, int start_bar);

        bool WindowScreenShot(string filename, int size_x, int size_y, int start_bar, 
            int chart_scale);

        [System.ServiceModel.OperationContractAttribute]        
        DateTime WindowTimeOnDropped();

        [System.ServiceModel.OperationContractAttribute]        
        int WindowXOnDropped();

        [System.ServiceModel.OperationContractAttribute]        
        int WindowYOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        int WindowsTotal();

        // from charts.mqh

        [System.ServiceModel.OperationContractAttribute]
        bool ChartApplyTemplate(long chart_id, string filename);

        [System.ServiceModel.OperationContractAttribute]
        bool ChartSaveTemplate(long chart_id, string filename);

        [System.ServiceModel.OperationContractAttribute]
        int ChartWindowFind(long chart_id, string indicator_shortname);

        [System.ServiceModel.OperationContractAttribute]
        int ChartWindowFindCurrent();

        [System.ServiceModel.OperationContractAttribute]
        long ChartOpen(string symbol, int period);

        [System.ServiceModel.OperationContractAttribute]
        long ChartFirst();

        /// <summary>
        /// ChartFirst and ChartNext exchange long ids. Walking all charts means calling ChartFirst
        /// and then repeatedly passing the id just returned to ChartNext; these signatures do not
        /// say how the end of the walk is signalled.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        long ChartNext(long chart_id);
        
        /// <summary>
        /// chart_id defaults to 0, and like every default on a marked method, that value is filled
        /// in by the C# caller and sent explicitly.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool ChartClose(long chart_id = 0);

        [System.ServiceModel.OperationContractAttribute]
        string ChartSymbol(long chart_id = 0);

        [System.ServiceModel.OperationContractAttribute]
        int ChartPeriod(long chart_id = 0);

        [System.ServiceModel.OperationContractAttribute]
        void ChartRedraw(long chart_id = 0);

        [System.ServiceModel.OperationContractAttribute]
        bool ChartSetDouble(long chart_id, int prop_id, double value);

        /// <summary>
        /// ChartSetInteger requires sub_window, ChartSetDouble and ChartSetString have none, and
        /// ChartGetDouble and ChartGetInteger default it to 0, so reads and writes of one property
        /// can differ in argument count.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool ChartSetInteger(long chart_id, int prop_id, int sub_window, long value);

        [System.ServiceModel.OperationContractAttribute]
        bool ChartSetString(long chart_id, int prop_id, String str_value);

        [System.ServiceModel.OperationContractAttribute]
        double ChartGetDouble(long chart_id, int prop_id, int sub_window = 0);

        [System.ServiceModel.OperationContractAttribute]
        long ChartGetInteger(long chart_id, int prop_id, int sub_window = 0);

        [System.ServiceModel.OperationContractAttribute]
        string ChartGetString(long chart_id, int prop_id);

        [System.ServiceModel.OperationContractAttribute]
        bool ChartNavigate(long chart_id, int position, int shift = 0);

        [System.ServiceModel.OperationContractAttribute]
        long ChartID();

        [System.ServiceModel.OperationContractAttribute]
        bool ChartIndicatorDelete(long chart_id, int sub_window, String indicator_shortname);

        [System.ServiceModel.OperationContractAttribute]
        string ChartIndicatorName(long chart_id, int sub_window, int index);

        [System.ServiceModel.OperationContractAttribute]
        int ChartIndicatorsTotal(long chart_id, int sub_window);

        /// <summary>
        /// These ChartXOnDropped readers have the same shapes as the WindowXOnDropped readers
        /// above, and both sets are published as separate operations.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        int ChartWindowOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        double ChartPriceOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        DateTime ChartTimeOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        int ChartXOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        int ChartYOnDropped();

        [System.ServiceModel.OperationContractAttribute]
        bool ChartSetSymbolPeriod(long chart_id, String symbol, int period);

        [System.ServiceModel.OperationContractAttribute]
        bool ChartScreenShot(long chart_id, String filename, int width, int height,
            int align_mode = 0);

        // from events.mqh
        [System.ServiceModel.OperationContractAttribute]
        bool EventSetMillisecondTimer(int milliseconds);

        [System.ServiceModel.OperationContractAttribute]
        bool EventSetTimer(int seconds);

        [System.ServiceModel.OperationContractAttribute]
        void EventKillTimer();

        /// <summary>
        /// custom_event_id is a ushort, so ids run from 0 to 65535. A larger int must be cast
        /// explicitly, and in an unchecked context the cast wraps: (ushort)70000 gives 70000 -
        /// 65536 = 4464.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool EventChartCustom(long chart_id, ushort custom_event_id, long lparam, 
            double dparam, string sparam);

        // from marketinfo.mqh

        [System.ServiceModel.OperationContractAttribute]
        double MarketInfo(string symbol, int type);

        [System.ServiceModel.OperationContractAttribute]
        int SymbolsTotal(bool selected);

        /// <summary>
        /// SymbolName takes the same selected flag as SymbolsTotal, so a caller can pair the two,
        /// indexing pos from 0 up to the total returned for that flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        string SymbolName(int pos, bool selected);

        [System.ServiceModel.OperationContractAttribute]
        bool SymbolSelect(string name, bool select);

        [System.ServiceModel.OperationContractAttribute]
        double SymbolInfoDouble(string name, int prop_id);

        [System.ServiceModel.OperationContractAttribute]
        Int64 SymbolInfoInteger(string name, int prop_id);

        [System.ServiceModel.OperationContractAttribute]
        string SymbolInfoString(string name, int prop_id);

        // from signals.mqh

        [System.ServiceModel.OperationContractAttribute]
        double SignalBaseGetDouble(int property_id);

        /// <summary>
        /// The SignalBase readers take only a property id, so they read a signal chosen earlier
        /// through SignalBaseSelect.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        Int64 SignalBaseGetInteger(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        String SignalBaseGetString(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        bool SignalBaseSelect(int index);

        [System.ServiceModel.OperationContractAttribute]
        int SignalBaseTotal();

        [System.ServiceModel.OperationContractAttribute]
        double SignalInfoGetDouble(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        Int64 SignalInfoGetInteger(int property_id);

        [System.ServiceModel.OperationContractAttribute]
        String SignalInfoGetString(int property_id);

        /// <summary>
        /// SignalInfo has setters for double and Int64 properties only, so its string properties
        /// can be read but not written through this interface.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool SignalInfoSetDouble(int property_id, double value);

        [System.ServiceModel.OperationContractAttribute]
        bool SignalInfoSetInteger(int property_id, Int64 value);

        [System.ServiceModel.OperationContractAttribute]
        bool SignalSubscribe(Int64 signal_id);
        
        [System.ServiceModel.OperationContractAttribute]
        bool SignalUnsubscribe();

        // from stdlib.mqh

        String ErrorDescription(int error_code);

        /// <summary>
        /// RGB takes int channels while System.Drawing.Color stores bytes, so arguments outside 0
        /// to 255 cannot map directly; how such arguments are handled is left to the
        /// implementation.
        /// </summary>
        System.Drawing.Color RGB(int red_value, int green_value, int blue_value);

        /// <summary>
        /// CompareDoubles takes no tolerance argument, so the margin used to call two doubles equal
        /// is chosen entirely inside the implementation.
        /// </summary>
        bool CompareDoubles(double number1, double number2);

        String DoubleToStrMorePrecision(double number, int precision);

        String IntegerToHexString(int integer_number);
    }
}
