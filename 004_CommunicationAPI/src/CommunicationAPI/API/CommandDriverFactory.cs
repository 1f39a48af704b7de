/*
 * Creates command drivers and holds settings shared by all of them: the module IDs a client can
 * identify as, the sorter command factory, and the culture used for error descriptions. Each
 * CreateCommandDriver call overwrites Culture before it builds the driver.
 */
using System;
using System.Globalization;
using System.Net;
using CommunicationAPI.Log;
using Kernel.Interface.Protocol;
using Protocol_CSharp;

namespace CommunicationAPI
{
    public static class CommandDriverFactory
    {
        public const byte ServiceToolID = 2;
        public const byte DebugToolID = 3;
        public const byte CytExpertID = 1;
        public const byte CytCtrlServID = 4;
        public const byte ResetDongleToolID = 5;

        public static ICmdFactory CmdFactory => SorterCmdFactory.Instance();

        /// <summary>
        /// This is static, so every driver's parsing and polling code reads the culture passed to
        /// the most recent CreateCommandDriver call.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static ICommandDriver CreateCommandDriver(IPAddress serverAddress, int serverPort, int commandTimeOutMs, Guid clientGuid, string clientName, CultureInfo culture, bool isPollingFlag = true, byte moduleID = CytExpertID)
        {
            Culture = culture;

            var controller = new CommandDriver(serverAddress, serverPort, commandTimeOutMs, clientGuid, clientName, culture, isPollingFlag, moduleID);

            return controller;
        }

    }
}
