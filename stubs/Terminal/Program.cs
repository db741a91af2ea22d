// Stand-in for the trading terminal (MetaTrader 4), which can't run here. It plays the terminal's
// part and no more: it calls the connector's functions as the terminal does, and answers the
// expert's commands from its own state: bars from a CSV file, an account and an orders list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using BravaTro;

namespace Terminal
{
    internal class Bar
    {
        public DateTime Time;
        public double Open, High, Low, Close, Volume;
    }

    internal class Order
    {
        public int Ticket, Type;
        public double Lots, OpenPrice, ClosePrice;
        public bool IsClosed;
    }

    internal unsafe class Program
    {
        /// <summary>
        /// The stub uses a fixed spread of two points over the bar's close, where a real terminal
        /// takes bid and ask from its broker's quotes.
        /// </summary>
        private const double Spread = 2;
        /// <summary>
        /// Every symbol here has a lot of 100000 units, where the terminal takes the contract size
        /// from the symbol's properties.
        /// </summary>
        private const double ContractSize = 100000;
        private const string TimeFormat = "yyyy.MM.dd HH:mm";

        private readonly int _programId;
        private readonly List<Bar> _bars;
        private readonly string _symbol;
        private readonly int _digits;
        private readonly int _period;
        private readonly List<Order> _orders = new List<Order>();
        private double _balance = 10000;
        private Order _selected;
        private int _barCount;

        private Program(int programId, string barsPath)
        {
            _programId = programId;
            var lines = File.ReadAllLines(barsPath).Where(line => line.Length > 0 && char.IsDigit(line[0])).ToList();
            _bars = lines.Select(ParseBar).ToList();
            _digits = lines.SelectMany(line => line.Split(',').Skip(1).Take(4))
                .Select(price => price.Trim()).Max(price => price.Contains('.') ? price.Length - price.IndexOf('.') - 1 : 0);
            // The period is inferred from the gap between the first two bars, where the terminal
            // knows its chart's timeframe; with fewer than two bars it is 0.
            _period = (_bars.Count > 1) ? (int)(_bars[1].Time - _bars[0].Time).TotalMinutes : 0;
            _symbol = Path.GetFileNameWithoutExtension(barsPath);
        }

        private static Bar ParseBar(string line)
        {
            var fields = line.Split(',');
            Func<int, double> number = i => double.Parse(fields[i], CultureInfo.InvariantCulture);
            return new Bar
            {
                Time = DateTime.ParseExact(fields[0].Trim(), TimeFormat, CultureInfo.InvariantCulture),
                Open = number(1), High = number(2), Low = number(3), Close = number(4), Volume = number(5)
            };
        }

        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: Terminal.exe className assemblyName bars.csv [name=value ...]");
                return 2;
            }
            int programId = Module1.mql4net_GenerateProgramId();
            int status;
            fixed (char* className = args[0], assemblyName = args[1])
            {
                status = Module1.mql4net_Init(programId, className, assemblyName);
            }
            Console.WriteLine("mql4net_Init({0}, {1}, {2}) = {3}", programId, args[0], args[1], status);
            if (status != 0)
            {
                return 1;
            }
            var terminal = new Program(programId, args[2]);
            foreach (var setting in args.Skip(3))
            {
                terminal.SetExternVariable(setting.Substring(0, setting.IndexOf('=')), setting.Substring(setting.IndexOf('=') + 1));
            }
            var logsDirPath = new char[260];
            fixed (char* buffer = logsDirPath)
            {
                var path = new TMqlStringObjectTag { size = logsDirPath.Length, buffer = buffer };
                Module1.mql4net_GetLogsDirPath(&path);
                Console.WriteLine("logs: {0}", new string(buffer));
            }
            terminal.Run("OnInit", wrapper => Module1.mql4net_OnInit((ConnectorServiceWrapper*)wrapper));
            for (terminal._barCount = 1; terminal._barCount <= terminal._bars.Count; terminal._barCount++)
            {
                terminal.Run("OnStart " + terminal.CurrentBar.Time.ToString(TimeFormat),
                    wrapper => Module1.mql4net_OnStart((ConnectorServiceWrapper*)wrapper));
            }
            terminal._barCount = terminal._bars.Count;
            terminal.Run("OnDeinit", wrapper => Module1.mql4net_OnDeinit((ConnectorServiceWrapper*)wrapper));
            Console.WriteLine("mql4net_Deinit({0}) = {1}", programId, Module1.mql4net_Deinit(programId));
            return 0;
        }

        private ConnectorServiceWrapper* Wrapper
        {
            get { return ServicesRepository.Instance().Find(_programId); }
        }

        /// <summary>
        /// Sets the extern variable with the function of its value's type and reads it back.
        /// </summary>
        private void SetExternVariable(string name, string text)
        {
            int setStatus, getStatus;
            object read;
            int integer;
            double number;
            bool flag;
            DateTime time;
            fixed (char* namePtr = name, textPtr = text)
            {
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                {
                    int value;
                    setStatus = Module1.mql4net_SetPropertyI(_programId, namePtr, integer);
                    getStatus = Module1.mql4net_GetPropertyI(_programId, namePtr, &value);
                    read = value;
                }
                else if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    double value;
                    setStatus = Module1.mql4net_SetPropertyD(_programId, namePtr, number);
                    getStatus = Module1.mql4net_GetPropertyD(_programId, namePtr, &value);
                    read = value;
                }
                else if (bool.TryParse(text, out flag))
                {
                    byte value;
                    setStatus = Module1.mql4net_SetPropertyB(_programId, namePtr, (byte)(flag ? 1 : 0));
                    getStatus = Module1.mql4net_GetPropertyB(_programId, namePtr, &value);
                    read = value != 0;
                }
                else if (DateTime.TryParseExact(text, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    long value;
                    setStatus = Module1.mql4net_SetPropertyT(_programId, namePtr, new MqlDateTime(time).IntValue);
                    getStatus = Module1.mql4net_GetPropertyT(_programId, namePtr, &value);
                    read = MqlDateTime.ToDateTime(value).ToString(TimeFormat);
                }
                else if (text.StartsWith("clr"))
                {
                    uint value;
                    var color = (uint)ColorTranslator.ToWin32(Color.FromName(text.Substring(3)));
                    setStatus = Module1.mql4net_SetPropertyC(_programId, namePtr, color);
                    getStatus = Module1.mql4net_GetPropertyC(_programId, namePtr, &value);
                    read = "clr" + ColorTranslator.FromWin32((int)value).Name;
                }
                else
                {
                    var buffer = new char[256];
                    setStatus = Module1.mql4net_SetPropertyS(_programId, namePtr, textPtr);
                    fixed (char* bufferPtr = buffer)
                    {
                        var value = new TMqlStringObjectTag { size = buffer.Length, buffer = bufferPtr };
                        getStatus = Module1.mql4net_GetPropertyS(_programId, namePtr, &value);
                        read = new string(bufferPtr);
                    }
                }
            }
            Console.WriteLine("set {0} = {1} ({2}); read back {3} ({4})", name, text, setStatus, read, getStatus);
        }

        private Bar CurrentBar
        {
            get { return _bars[_barCount - 1]; }
        }

        private double Bid
        {
            get { return (_barCount > 0) ? CurrentBar.Close : 0; }
        }

        private double Ask
        {
            get { return Math.Round(Bid + Spread * Point, _digits); }
        }

        private double Point
        {
            get { return Math.Pow(10, -_digits); }
        }

        /// <summary>
        /// Runs an action and answers the expert's commands until the action returns.
        /// </summary>
        private void Run(string action, Action<IntPtr> call)
        {
            call((IntPtr)Wrapper);
            while (true)
            {
                var typeId = (CommandTypeId)Module1.mql4net_PeekNextCommandTypeId(Wrapper);
                if (typeId == CommandTypeId.None)
                {
                    continue;
                }
                var lengths = ParameterLengths(typeId);
                Command command = Module1.mql4net_ReadCommand(Wrapper);
                if (typeId == CommandTypeId.ReturnFromExpertAction)
                {
                    Console.WriteLine("{0} returned {1}", action, command.Parameters.Length > 0 ? command.Parameters[0] : "nothing");
                    return;
                }
                if (typeId == CommandTypeId.ReturnOnExpertsNotFound || typeId == CommandTypeId.ReturnOnInvalidLicense)
                {
                    Console.WriteLine("{0} ended with {1}", action, typeId);
                    return;
                }
                Answer(command, lengths);
            }
        }

        private static MethodInfo Function(CommandTypeId typeId)
        {
            return typeof(IMqlApi).GetMethods().FirstOrDefault(method =>
                method.Name.Replace("get_", "") == typeId.ToString() &&
                method.GetCustomAttributes(typeof(OperationContractAttribute), false).Any());
        }

        /// <summary>
        /// The lengths of the next command's string and array parameters, as the terminal sizes its
        /// buffers.
        /// </summary>
        private string[] ParameterLengths(CommandTypeId typeId)
        {
            var function = Function(typeId);
            if (function == null)
            {
                return new string[0];
            }
            return function.GetParameters().Select((parameter, i) =>
                parameter.ParameterType == typeof(string) ? "[" + Module1.mql4net_NextCommandStringParamLength(Wrapper, i) + "]"
                : parameter.ParameterType.IsArray ? "[" + Module1.mql4net_NextCommandArrayParamLength(Wrapper, i) + "]"
                : "").ToArray();
        }

        private void Answer(Command command, string[] lengths)
        {
            var p = command.Parameters;
            var function = Function(command.TypeId);
            Type returnType = (function != null) ? function.ReturnType : typeof(int);
            object result;
            switch (command.TypeId)
            {
                case CommandTypeId.Bars: result = _barCount; break;
                case CommandTypeId.Ask: result = Ask; break;
                case CommandTypeId.Bid: result = Bid; break;
                case CommandTypeId.Digits: result = _digits; break;
                case CommandTypeId.Point: result = Point; break;
                case CommandTypeId.Symbol: result = _symbol; break;
                case CommandTypeId.Period: result = _period; break;
                // TimeCurrent gives the open time of the current bar, not the time of the last
                // quote as in the terminal.
                case CommandTypeId.TimeCurrent: result = CurrentBar.Time; break;
                case CommandTypeId.ArraySize: result = _barCount; break;
                case CommandTypeId.ArrayIndexer:
                    result = SeriesValue((int)p[0], _bars[_barCount - 1 - (int)p[1]]);
                    returnType = result.GetType();
                    break;
                case CommandTypeId.AccountBalance: result = _balance; break;
                case CommandTypeId.AccountEquity: result = _balance + _orders.Where(o => !o.IsClosed).Sum(o => Profit(o)); break;
                case CommandTypeId.OrdersTotal: result = _orders.Count(o => !o.IsClosed); break;
                // OrderSend here always succeeds and uses only the type, lots and price; symbol,
                // slippage, stops and comment are ignored, whereas the terminal can refuse an
                // order and then returns -1.
                case CommandTypeId.OrderSend:
                    var order = new Order { Ticket = _orders.Count + 1, Type = (int)p[1], Lots = (double)p[2], OpenPrice = (double)p[3] };
                    _orders.Add(order);
                    Console.WriteLine("  order #{0} {1} {2} lots at {3}", order.Ticket, order.Type == 0 ? "buy" : "sell", order.Lots, order.OpenPrice);
                    result = order.Ticket;
                    break;
                case CommandTypeId.OrderSelect:
                    var pool = _orders.Where(o => o.IsClosed == ((int)p[2] == 1)).ToList();
                    _selected = ((int)p[1] == 1) ? _orders.FirstOrDefault(o => o.Ticket == (int)p[0])
                        : ((int)p[0] >= 0 && (int)p[0] < pool.Count) ? pool[(int)p[0]] : null;
                    result = _selected != null;
                    break;
                case CommandTypeId.OrderTicket: result = _selected.Ticket; break;
                case CommandTypeId.OrderType: result = _selected.Type; break;
                case CommandTypeId.OrderLots: result = _selected.Lots; break;
                case CommandTypeId.OrderOpenPrice: result = _selected.OpenPrice; break;
                case CommandTypeId.OrderProfit: result = Profit(_selected); break;
                // The lots argument is ignored and the whole order is closed, whereas the terminal
                // closes only the lots given.
                case CommandTypeId.OrderClose:
                    var closed = _orders.FirstOrDefault(o => o.Ticket == (int)p[0] && !o.IsClosed);
                    if (closed != null)
                    {
                        closed.ClosePrice = (double)p[2];
                        closed.IsClosed = true;
                        _balance += Profit(closed);
                        Console.WriteLine("  order #{0} closed at {1}, profit {2:F2}", closed.Ticket, closed.ClosePrice, Profit(closed));
                    }
                    result = closed != null;
                    break;
                // All three are printed to the console, whereas the terminal shows Comment on the
                // chart and Alert in a window.
                case CommandTypeId.Print:
                case CommandTypeId.Comment:
                case CommandTypeId.Alert:
                    Console.WriteLine("  {0}: {1}", command.TypeId, p[0]);
                    result = null;
                    break;
                // Functions the stub does not carry out are only printed and answered with their
                // return type's default value.
                default:
                    Console.WriteLine("  unsupported: {0}({1})", command.TypeId,
                        string.Join(", ", p.Select((value, i) => value + (i < lengths.Length ? lengths[i] : ""))));
                    result = (returnType == typeof(string) || returnType == typeof(void)) ? null : Activator.CreateInstance(returnType);
                    break;
            }
            Post(command.Id.id, returnType, result);
        }

        private static object SeriesValue(int seriesId, Bar bar)
        {
            switch (seriesId)
            {
                case 0: return bar.Open;
                case 1: return bar.Low;
                case 2: return bar.High;
                case 3: return bar.Close;
                case 4: return bar.Volume;
                default: return bar.Time;
            }
        }

        /// <summary>
        /// A buy is valued at the bid, a sell at the ask; a closed order at its close price.
        /// </summary>
        private double Profit(Order order)
        {
            double price = order.IsClosed ? order.ClosePrice : (order.Type == 0) ? Bid : Ask;
            double direction = (order.Type == 0) ? 1 : -1;
            return Math.Round((price - order.OpenPrice) * direction * order.Lots * ContractSize, 2);
        }

        /// <summary>
        /// Posts the result with the typed function of the command's return type.
        /// </summary>
        private void Post(int commandId, Type type, object value)
        {
            int status;
            if (type == typeof(void)) status = Module1.mql4net_PostCommandResultV(_programId, commandId);
            else if (type == typeof(int)) status = Module1.mql4net_PostCommandResultI(_programId, commandId, (int)value);
            else if (type == typeof(long)) status = Module1.mql4net_PostCommandResultL(_programId, commandId, (long)value);
            else if (type == typeof(ulong)) status = Module1.mql4net_PostCommandResultUL(_programId, commandId, (ulong)value);
            else if (type == typeof(double)) status = Module1.mql4net_PostCommandResultD(_programId, commandId, (double)value);
            else if (type == typeof(float)) status = Module1.mql4net_PostCommandResultF(_programId, commandId, (float)value);
            else if (type == typeof(bool)) status = Module1.mql4net_PostCommandResultB(_programId, commandId, (byte)((bool)value ? 1 : 0));
            else if (type == typeof(DateTime)) status = Module1.mql4net_PostCommandResultT(_programId, commandId, new MqlDateTime((DateTime)value).IntValue);
            else
            {
                fixed (char* text = (string)value)
                {
                    status = Module1.mql4net_PostCommandResultS(_programId, commandId, text);
                }
            }
            if (status != 0)
            {
                Console.WriteLine("  posting the result of command {0} failed: {1}", commandId, status);
            }
        }
    }
}
