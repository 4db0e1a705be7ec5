/*
 * Entry point of a command-line tool that installs or removes an application on a network device.
 * Main expects a mode flag and an encrypted argument. It decrypts the second argument,
 * deserializes the JSON into InstallData, checks the device address and flag, and stores the data
 * in the static InstallationData before calling Install. Install pings the device, hands the work
 * to Installer and wraps the outcome in an InstallResult. The exit code is 0 on success and -1 on
 * any failure, with messages sent to the log and the console.
 */
using AppReg.models;
using AppReg.service;
using AppReg.utils;
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using System;
using System.Threading;

namespace AppRegC
{
    class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        public static InstallData InstallationData { get; set; }

        static int Main(string[] args)
        {
            // Loads log4net settings from the application configuration, so it must run before any
            // logging call.
            XmlConfigurator.Configure();
            // Exactly two arguments are accepted: args[0] is the mode flag and args[1] the
            // encrypted payload. Any other count falls through to the generic invalid-parameters
            // exit.
            if (args.Length == 2)
            {
                string json = DSCryptography.Decrypt(args[1]);
                // An empty decryption result, like a null deserialization result, leads to the
                // invalid-code log entry and exit code -1.
                if (!string.IsNullOrEmpty(json))
                {
                    InstallData data = JsonConvert.DeserializeObject<InstallData>(json);
                    if (data != null)
                    {
                        if (string.IsNullOrEmpty(data.DeviceAddress))
                        {
                            log.Warn("Device Address is empty");
                            Console.WriteLine("Brak adresu sieciowego urządzenia");
                            return -1;
                        }
                        // Install reads the static InstallationData as well as its parameter, so
                        // this assignment must come before that call. Flag parsing below sets
                        // Install on this same object.
                        InstallationData = data;
                        if (args[0] == "-install")
                        {
                            InstallationData.Install = true;
                        }
                        else
                        {
                            // Anything other than "-install" or "-uninstall" is rejected here, and
                            // in that case only the log gets a message, not the console.
                            if (args[0] != "-uninstall")
                            {
                                log.Error("Unknown argument: " + args[0]);
                                return -1;
                            }
                            InstallationData.Install = false;
                        }

                        InstallResult result = Install(data);
                        if (result.Result)
                            log.Info(result.Message);
                        else
                            log.Error(result.Message);
                        Console.WriteLine(result.Message);

                        if (!result.Result)
                            return -1;

                        return 0;
                    }
                }
                log.Error("The installation code is invalid!");
            }
            else
            {
                log.Error("Too few arguments!");
            }

            Console.WriteLine("Nieprawidłowe parametry instalacji");
            return -1;
        }

        /// <summary>
        /// Install application on device
        /// </summary>
        private static InstallResult Install(InstallData data)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CancellationToken token = cancellationTokenSource.Token;
            Device device = new Device(data.DeviceAddress, data.Vendor);
            // Default failure result, returned unchanged when an exception is caught.
            InstallResult result = new InstallResult(false, "Nieznany błąd");
            try
            {               
                token.ThrowIfCancellationRequested();
                if (!new AsyncPing(token).Ping(device.Address, 3))
                    return new InstallResult(false, "Nie udało się połączyć z urządzeniem: " + device.Address);

                Installer installer = new Installer(device, InstallationData);
                bool install = false;
                if (InstallationData.Install)
                {
                    install = installer.Install();
                    if (install)
                        result = new InstallResult(true, "Instalacja zakończona pomyślnie");
                }
                else
                {
                    install = installer.Remove();
                    if (install)
                        result = new InstallResult(true, "Usuwanie zakończone pomyślnie");
                }
                // On failure, the installer's own ErrorMessage replaces the default text.
                if (!install)
                    result = new InstallResult(false, installer.ErrorMessage);
                return result;
            }
            catch (OperationCanceledException)
            {
                cancellationTokenSource.Dispose();
                return result;
            }
            catch (Exception exception)
            {
                // Other exceptions are logged and swallowed, so the caller receives the default
                // failure result and Main exits with -1.
                log.Error(exception);
                return result;
            }
            finally
            {
                cancellationTokenSource.Dispose();
            }
        }
    }
}
