/*
 * Each test gets a fresh gauge process started from the GAUGE path, given a unique link path and
 * three history blocks, and waits for it to report the link. The test opens SerialPortUtil on that
 * link at 9600 baud, 8 data bits, no parity and one stop bit. It then checks the returned values
 * and the "gauge: got" lines that the gauge prints for each command. Dispose closes the port,
 * kills the gauge, waits for it to exit and deletes the link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SerialPortHelper;
using Xunit;

namespace thickness_gauge.Tests
{
    /// <summary>
    /// SerialPortUtil against the gauge stand-in (its path in GAUGE), which holds three history blocks.
    /// </summary>
    public class SerialPortUtilTests : IDisposable
    {
        private readonly string link = Path.Combine(Path.GetTempPath(), "ttyGauge-" + Guid.NewGuid().ToString("N"));
        private readonly Process gauge;
        private readonly SerialPortUtil port = new SerialPortUtil();

        public SerialPortUtilTests()
        {
            // After the link, each argument is one block and commas separate its readings:
            // "20.32,1.5" is block one with two readings.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("GAUGE"), link + " 20.32,1.5 3.10 0.25,7,655.35")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            gauge = Process.Start(start);
            // Reading this line waits until the link exists, so open() does not run before the
            // gauge is ready.
            Assert.Equal("gauge: " + link, gauge.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            port.ClosePort();
            gauge.Kill();
            gauge.WaitForExit();
            File.Delete(link);
        }

        private void open(string parity = "None")
        {
            port.OpenPort(new SerialPortUtil.Com { PortName = link, BaudRate = "9600", Parity = parity, DataBits = "8", StopBits = "One" });
        }

        [Fact]
        public void Ports_are_listed_and_each_exists()
        {
            // The link opens like a port yet is neither listed nor reported by Exists.
            foreach (string name in SerialPortUtil.checkPort()) Assert.True(SerialPortUtil.Exists(name));
            Assert.False(SerialPortUtil.Exists(link));
        }

        [Fact]
        public void Open_connect_and_close()
        {
            open();
            Assert.True(port.IsOpen);
            Assert.True(port.p_conn());

            port.ClosePort();
            Assert.False(port.IsOpen);
            Assert.False(port.p_conn());
        }

        [Fact]
        public void Parity_that_is_no_enum_name_or_a_missing_port_throws_to_the_caller()
        {
            // Parity must match the enum name's case exactly: "none" throws ArgumentException and
            // leaves the port closed.
            Assert.Throws<ArgumentException>(() => open("none"));
            Assert.False(port.IsOpen);

            port.PortName = link + "-missing";
            // OpenPort() with no arguments uses the PortName set just before; a path that does not
            // exist throws IOException.
            Assert.Throws<IOException>(() => port.OpenPort());
        }

        [Fact]
        public void History_comes_back_as_the_readings_in_block_order()
        {
            open();
            List<double>[] history = port.p_file();

            Assert.Equal(new[] { 20.32, 1.5 }, history[0].ConvertAll(value => Math.Round(value, 2)));
            Assert.Equal(new[] { 3.10 }, history[1].ConvertAll(value => Math.Round(value, 2)));
            Assert.Equal(new[] { 0.25, 7, 655.35 }, history[2].ConvertAll(value => Math.Round(value, 2)));
            // Slots past the three blocks stay null.
            Assert.Null(history[3]);
            Assert.Null(history[4]);

            // A gauge that does not answer: each request times out and no block is received.
            Process.Start("kill", "-STOP " + gauge.Id).WaitForExit();
            Assert.All(port.p_file(), Assert.Null);
        }

        [Fact]
        public void Start_sends_the_command_and_a_reply_turns_into_its_values()
        {
            open();
            port.p_start();
            // TrimEnd drops the line ending from the echoed command.
            Assert.Equal("gauge: got :0700W5e", gauge.StandardOutput.ReadLine().TrimEnd());

            // One reply parses to block one's readings, 20.32 and 1.5; an empty reply gives null,
            // not an empty list.
            Assert.Equal(new[] { 20.32, 1.5 }, port.p_start(":0f01Ff0079600e3\r\n").ConvertAll(value => Math.Round(value, 2)));
            Assert.Null(port.p_start(""));
        }

        [Fact]
        public void Raw_exchange_in_both_forms_and_disconnect()
        {
            open();
            string reply = "";
            // The returned 22 is the reply's length, including its trailing CR LF.
            Assert.Equal(22, port.SendCommand(":0700H4f\r\n", ref reply));
            Assert.Equal(":1300H0000000000015c\r\n", reply);

            byte[] received = new byte[22];
            // The byte form fills the buffer given, sized here to the 22 reply bytes.
            Assert.Equal(22, port.SendCommand(System.Text.Encoding.ASCII.GetBytes(":0700H4f\r\n"), ref received));
            Assert.Equal(reply, System.Text.Encoding.ASCII.GetString(received));

            port.p_disscon();
            // These two lines are the echoes of the two SendCommand calls, so the third line is
            // what p_disscon sent.
            gauge.StandardOutput.ReadLine();
            gauge.StandardOutput.ReadLine();
            Assert.Equal("gauge: got :0700B49", gauge.StandardOutput.ReadLine().TrimEnd());
        }
    }
}
