/*
 * Covers scanner parsing, parser persistence and socket state reporting. The first test assigns
 * Response on AsyncSocketService directly, and ScannerService publishes each response through
 * whichever parser is set at that moment. The second registers the three parsers as named
 * singletons and round-trips a ScannerEntity through JsonSettings backed by the container. The
 * third starts the socket against a local listener only off Windows and checks the first and last
 * states reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure;
using RallaRex.View.Infrastructure.Parsers;
using RallaRex.View.Interfaces.Enums;
using RallaRex.View.Interfaces.Models;
using Serilog.Core;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace RallaRex.Tests.ViewInfrastructure
{
    public class ScannerTests
    {
        [Fact]
        public void Scanner_service_parses_each_response_with_the_chosen_parser()
        {
            var socket = new AsyncSocketService(Logger.None);
            var scanner = new ScannerService(Logger.None, socket);
            var parsed = new List<string>();

            using (scanner.ParseObservable.Subscribe(parsed.Add))
            {
                scanner.Parser = new DelimiterParser();
                socket.Response = "]C1T4711-A\u001dQ2";
                // No "T" in the scan: the parser throws and the service reports an empty result.
                socket.Response = "4711-A";

                scanner.Parser = new GenericParser();
                socket.Response = "\u0002 4711-A\r\n";

                // Characters 2 to 5 of "SN4711-A" give "4711".
                scanner.Parser = new SubstringParser { StartIndex = 2, Length = 4 };
                socket.Response = "SN4711-A";
            }

            // Results arrive in the same order as the responses, including the empty string from
            // the failed parse.
            Assert.Equal(new[] { "4711-A", string.Empty, " 4711-A", "4711" }, parsed);
        }

        [Fact]
        public void Saved_parser_reloads_with_its_settings_and_matches_the_registered_one()
        {
            IUnityContainer container = new UnityContainer();
            // Each parser is registered under its full type name with a container-controlled
            // lifetime, so ResolveAll returns one instance per type.
            container.RegisterType(typeof(IParser), typeof(GenericParser), typeof(GenericParser).FullName, new ContainerControlledLifetimeManager());
            container.RegisterType(typeof(IParser), typeof(SubstringParser), typeof(SubstringParser).FullName, new ContainerControlledLifetimeManager());
            container.RegisterType(typeof(IParser), typeof(DelimiterParser), typeof(DelimiterParser).FullName, new ContainerControlledLifetimeManager());
            var parsers = container.ResolveAll<IParser>().ToList();
            var settings = new JsonSettings(new UnityContractResolver(container)).Default;

            // The parser is serialized through the container-backed settings, so its concrete type
            // and settings can be restored.
            var json = JsonConvert.SerializeObject(new ScannerEntity { IpAddress = "scanner", PortNumber = 23, Parser = new SubstringParser { StartIndex = 3, Length = 5 } }, settings);
            var reloaded = JsonConvert.DeserializeObject<ScannerEntity>(json, settings);

            var parser = Assert.IsType<SubstringParser>(reloaded.Parser);
            Assert.Equal((3, 5), (parser.StartIndex, parser.Length));
            // Exactly one registered parser equals the reloaded one, and it is the SubstringParser
            // singleton.
            Assert.Same(parsers.OfType<SubstringParser>().Single(), parsers.Single(x => x.Equals(parser)));
            // A parser of a different type must not compare equal.
            Assert.NotEqual<IParser>(new GenericParser(), parser);
        }

        [Fact]
        public void Socket_starts_closed_and_ends_stopped_when_the_keep_alive_setup_is_refused()
        {
            // The keep-alive IOControl is Windows-only: elsewhere the start fails before connecting,
            // which is the path checked here.
            if (OperatingSystem.IsWindows()) return;

            // Port 0 lets the system pick a free port, which is read back when starting the
            // socket.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (var socket = new AsyncSocketService(Logger.None))
                {
                    var states = new List<AsyncSocketState>();
                    using (socket.StateObservable.Subscribe(states.Add))
                    {
                        socket.StartSocket("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                    }

                    // The socket reports Close first and Stopped last once the refused keep-alive
                    // setup has ended the start.
                    Assert.Equal(AsyncSocketState.Close, states.First());
                    Assert.Equal(AsyncSocketState.Stopped, states.Last());
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
