/*
 * Lists the serial ports, opens the one named by the first argument at 9600 baud, 8 data bits, no
 * parity and one stop bit, then prints the open state, the p_conn result and each non-null block
 * from p_file with two decimals. DataReceived is hooked before p_start() sends, so a reply is
 * turned into values by p_start(string) during the half-second wait that comes before p_disscon
 * and ClosePort.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SerialPortHelper;

// Talks to a thickness gauge on the serial port given: connects, reads the history, starts a measurement.
class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("Ports: " + string.Join(", ", SerialPortUtil.checkPort()));
        SerialPortUtil gauge = new SerialPortUtil();
        gauge.OpenPort(new SerialPortUtil.Com { PortName = args[0], BaudRate = "9600", Parity = "None", DataBits = "8", StopBits = "One" });
        Console.WriteLine("Open: " + gauge.IsOpen);
        Console.WriteLine("Connect: " + gauge.p_conn());

        List<double>[] history = gauge.p_file();
        for (int i = 0; i < history.Length; i++)
        {
            if (history[i] != null) Console.WriteLine("Block " + (i + 1) + ": " + string.Join(" ", history[i].ConvertAll(value => value.ToString("0.00"))));
        }

        gauge.DataReceived += e => Console.WriteLine("Reading: " + string.Join(" ", gauge.p_start(e.DataReceived)));
        gauge.ReceiveEventFlag = true;
        gauge.p_start();
        Thread.Sleep(500);

        gauge.p_disscon();
        gauge.ClosePort();
        Console.WriteLine("Open: " + gauge.IsOpen);
    }
}
