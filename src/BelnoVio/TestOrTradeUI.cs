/*
 * Holds the inputs and results of a test-or-trade choice as plain properties; Selection starts as
 * Test and both flags start false.
 */
using System;
using System.Collections.Generic;

namespace BelnoVio
{
    public class TestOrTradeUI
    {
        public IntPtr ParentWndHandle { set; get; }
        public List<string> Accounts { set; get; }
        public string ActiveAccount { set; get; }
        public UIOption Selection { set; get; }
        public bool Confirmation { set; get; }
        public bool DoNotDisplayUIAgain { set; get; }

        public TestOrTradeUI() { }

        public enum UIOption { Test, Trade };
    }
}
