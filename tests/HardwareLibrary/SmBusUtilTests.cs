/*
 * Tests SmBusUtil against fakes of ISmBusTransport, II2CTransport and IDC590Lib built on
 * RealProxy. All three write their method calls into one shared log, so the order of calls across
 * interfaces can be checked. The transport fake hands out the other two fakes and a fixed ReadWord
 * answer through its Answers table. The tests cover 7-bit addresses sent shifted left after a
 * SendString call to the DC590 library, NACK handling under FailOnNack, and the real hardware
 * paths throwing when no USB device is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using com.lap.common;
using Linear.Common;
using Linear.Common.Hardware.Ftd;
using Linear.Common.HardwareLibrary;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using Xunit;

namespace PRINOMEX.Tests.HardwareLibrary
{
    public class SmBusUtilTests
    {
        /// <summary>
        /// Recording fake of an interface: logs each call with its arguments into a shared log and
        /// answers from Answers (by member name), else with the default value.
        /// </summary>
        class Recorder<T> : RealProxy
        {
            public readonly List<string> Log;
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
            public Recorder(List<string> log) : base(typeof(T)) { Log = log; }
            public T Fake { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                string name = call.MethodName;
                object answer;
                // Setters store the value under the property name and getters read it back, so a
                // property set by the code under test can be checked later. Only non-property
                // calls are logged.
                if (name.StartsWith("set_")) Answers[name.Substring(4)] = call.Args[0];
                else if (!name.StartsWith("get_")) Log.Add(name + "(" + string.Join(",", call.Args.Select(Show)) + ")");
                Type ret = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                // Getters look up the property name and methods their own name. With no answer, a
                // value type gets its default (false, 0), and reference types and void get null.
                if (!Answers.TryGetValue(name.StartsWith("get_") ? name.Substring(4) : name, out answer))
                    answer = ret.IsValueType && ret != typeof(void) ? Activator.CreateInstance(ret) : null;
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }

            static string Show(object a)
            {
                // Values print as hex so the log reads like the wire, with addresses in their
                // write-bit form.
                if (a is SmBusAddress) return ((SmBusAddress)a).AddressWithWriteBit.ToString("X2");
                if (a is SmBusCommand) return ((SmBusCommand)a).Command.ToString("X2");
                if (a is SmBusWord) return ((SmBusWord)a).EntireWord.ToString("X4");
                if (a is byte) return ((byte)a).ToString("X2");
                return Convert.ToString(a);
            }
        }

        readonly List<string> log = new List<string>();
        readonly Recorder<ISmBusTransport> transport;
        readonly Recorder<II2CTransport> i2c;

        public SmBusUtilTests()
        {
            transport = new Recorder<ISmBusTransport>(log);
            i2c = new Recorder<II2CTransport>(log);
            transport.Answers["DC590Lib"] = new Recorder<IDC590Lib>(log).Fake;
            transport.Answers["I2CTransport"] = i2c.Fake;
            // Answers are keyed by member name, so every ReadWord call returns 0xD3C0.
            transport.Answers["ReadWord"] = new SmBusWord(0xD3C0);
        }

        [Fact]
        public void SevenBitAddressesGoOutShiftedAfterTheDongleIsAddressed()
        {
            var util = new SmBusUtil(transport.Fake);
            util.WriteByte(0x5A, 0x01, 0x80);
            Assert.Equal(0xD3C0, util.ReadWord(0x5B, 0x8B));
            // 0x5A << 1 = 0xB4 and 0x5B << 1 = 0xB6. Each transaction follows a SendString call to
            // the DC590 fake.
            Assert.Equal(new[] { "SendString(a5A)", "WriteByte(B4,01,80)", "SendString(a5B)", "ReadWord(B6,8B)" }, log);
        }

        [Fact]
        public void NackThrowsOnlyWhenFailOnNackIsSet()
        {
            var util = new SmBusUtil(transport.Fake);
            i2c.Answers["TransactionNacked"] = true;
            transport.Answers["TransactionNacked"] = true;
            // FailOnNack is not set here, and the NACK still surfaces as an exception naming the
            // 7-bit address, command and data.
            var ex = Assert.Throws<Exception>(() => util.WriteWord(0x5A, 0x21, 0x1234));
            Assert.Equal("Device at address 0x5A NACKED WriteWord transaction CMD=0x21, DATA=0x1234", ex.Message);

            util.FailOnNack = false;
            util.SendByte(0x5A, 0x03);
            Assert.True(util.LastTransactionNacked);
            // SmBusUtil set RetryOnNack to false on the transport, and the setter captured it in
            // Answers.
            Assert.Equal(false, transport.Answers["RetryOnNack"]);
        }

        [Fact]
        public void RealPathsEndInTheDongleNotFoundException()
        {
            // Both the constructor without a transport and the adapter reach real hardware access,
            // which throws USBDeviceNotFoundException.
            Assert.Throws<USBDeviceNotFoundException>(() => new SmBusUtil().Connect());
            var adapter = new Adapter_ISMBus1p1_DC590BPMBus();
            Assert.Throws<USBDeviceNotFoundException>(() => adapter.ReadByte(0x5A, 0x01));
        }
    }
}
