/*
 * On each start call the expert compares a fast and a slow average of closes on the newest bar and
 * on the one before it. On a cross it first closes the orders of the opposite type, then opens a
 * buy, or a sell when AllowShort is set. Prices, bars and orders all come through the MqlApi
 * members, so every such read is a request to the terminal. start returns the count of open
 * orders, and init and deinit only print.
 */
using System;
using BravaTro;

namespace Examples
{
    /// <summary>
    /// An example expert advisor: buys when the fast moving average of the closes crosses above
    /// the slow one, and sells (when allowed) when it crosses below.
    /// </summary>
    public class MovingAverageCross : MqlApi
    {
        private const int OP_BUY = 0;
        private const int OP_SELL = 1;
        private const int SELECT_BY_POS = 0;

        [ExternVariable] public int FastPeriod = 3;
        [ExternVariable] public int SlowPeriod = 5;
        [ExternVariable] public double Lots = 0.1;
        [ExternVariable] public bool AllowShort = true;
        [ExternVariable] public string TradeComment = "ma cross";
        [ExternVariable] public DateTime NotBefore = new DateTime(2000, 1, 1);

        /// <summary>
        /// Averages Close[shift] through Close[shift + period - 1], where index 0 is the newest
        /// bar, and rounds the result to Digits; with period 3 and shift 1 that is the mean of
        /// Close[1], Close[2] and Close[3].
        /// </summary>
        private double Average(int period, int shift)
        {
            double sum = 0;
            for (int i = shift; i < shift + period; i++)
            {
                sum += Close[i];
            }
            return NormalizeDouble(sum / period, Digits);
        }

        public override int init()
        {
            Print("init ", Symbol(), " M", Period(), ", fast ", FastPeriod, ", slow ", SlowPeriod, ", lots ", Lots);
            return 0;
        }

        public override int start()
        {
            // Average(SlowPeriod, 1) reads back as far as Close[SlowPeriod], so with SlowPeriod 5
            // six bars are needed.
            if (Bars < SlowPeriod + 1 || Time[0] < NotBefore)
            {
                return 0;
            }
            double fast = Average(FastPeriod, 0), slow = Average(SlowPeriod, 0);
            double fastBefore = Average(FastPeriod, 1), slowBefore = Average(SlowPeriod, 1);
            // An equal pair on the previous bar still counts, so a cross is seen when the averages
            // touch and then part.
            bool crossUp = fastBefore <= slowBefore && fast > slow;
            bool crossDown = fastBefore >= slowBefore && fast < slow;
            if (crossUp || crossDown)
            {
                Print(TimeToStr(Time[0]), " cross ", crossUp ? "up" : "down", ": fast ", DoubleToStr(fast, Digits),
                    ", slow ", DoubleToStr(slow, Digits), ", range ", DoubleToStr(MathAbs(High[0] - Low[0]), Digits));
                CloseOrders(crossUp ? OP_SELL : OP_BUY);
                if (crossUp)
                {
                    OrderSend(Symbol(), OP_BUY, Lots, Ask, 3, 0, 0, TradeComment);
                }
                else if (AllowShort)
                {
                    OrderSend(Symbol(), OP_SELL, Lots, Bid, 3, 0, 0, TradeComment);
                }
            }
            return OrdersTotal();
        }

        private void CloseOrders(int type)
        {
            // Goes from the last position down, so closing an order, which takes it out of the
            // position list, does not shift the orders still to be visited.
            for (int i = OrdersTotal() - 1; i >= 0; i--)
            {
                if (OrderSelect(i, SELECT_BY_POS) && OrderType() == type)
                {
                    // A buy is closed at the bid and a sell at the ask.
                    OrderClose(OrderTicket(), OrderLots(), (type == OP_BUY) ? Bid : Ask, 3);
                }
            }
        }

        public override int deinit()
        {
            for (int i = 0; i < OrdersTotal(); i++)
            {
                if (OrderSelect(i, SELECT_BY_POS))
                {
                    Print("open order #", OrderTicket(), " at ", OrderOpenPrice(), ", profit ", DoubleToStr(OrderProfit(), 2));
                }
            }
            Print("balance ", DoubleToStr(AccountBalance(), 2), ", equity ", DoubleToStr(AccountEquity(), 2));
            return 0;
        }
    }
}
