using System;
using BravaTro;
using BravaTro.Events;

namespace TestExperts
{
    /// <summary>
    /// Asks the terminal for Bars and the symbol, and computes the rest here.
    /// </summary>
    public class BarsExpert : MqlApi
    {
        [ExternVariable] public int Shift = 1;
        [ExternVariable] public string Note = "ready";
        public double[] Levels = { 1, 2, 3 };

        public override int init()
        {
            Print(Note);
            return 0;
        }

        public override int start()
        {
            return Bars + Shift + (int)MathPow(2, 3);
        }

        public override int deinit()
        {
            return StringLen(Symbol());
        }
    }

    public class ThrowingExpert : MqlApi
    {
        public override int init()
        {
            throw new InvalidOperationException("the expert failed");
        }
    }

    /// <summary>
    /// An expert that doesn't derive from MqlApi, with a tester handler only.
    /// </summary>
    public class TesterExpert : IExpertAdvisor, ITesterEventHandler
    {
        public IMqlApi Api { get; set; }

        public int init() => 0;
        public int deinit() => 0;
        public int start() => (int)Api.AccountBalance();
        public double OnTester() => Api.MathSqrt(16);
    }
}
