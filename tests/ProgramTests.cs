using AppReg.models;
using System;
using System.IO;
using Xunit;

namespace AppRegC.Tests
{
    public class ProgramTests
    {
        // {"DeviceAddress":"127.0.0.1","Vendor":"Acme"}
        private const string LocalCode = "KxWhaJBI6QXucbYDU45C2CqXFQ9qR0GHe8kyMrJ7ilTueQx4UekIPwED9YYGwO1f";
        // {"DeviceAddress":"","Vendor":"Acme"}
        private const string NoAddressCode = "KxWhaJBI6QXucbYDU45C2OtgeeE9U7wrKH1c04z7uqKR31iBZW0i8Mo/693izz2u";
        // {"DeviceAddress":"127.0.0.2","Vendor":"Acme"}
        private const string SilentCode = "KxWhaJBI6QXucbYDU45C2LuxWKId8m/165ft1yd9KPBHpS1nMGlwYgn13dZzAYrv";

        static ProgramTests()
        {
            DeviceStub.Start();
        }

        /// <summary>
        /// Calls Main with the arguments; returns its exit code and the last console line
        /// </summary>
        private static (int, string) Run(params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Main is found through the assembly that defines InstallData and is invoked with the
            // argument array; the cast expects an int result.
            int code = (int)typeof(InstallData).Assembly.EntryPoint.Invoke(null, new object[] { args });
            // The trailing newline is trimmed before the split, so the last element is the last
            // printed line; empty output gives an empty string.
            return (code, output.ToString().TrimEnd().Split('\n')[^1]);
        }

        [Fact]
        public void InstallsAndRemovesOnce()
        {
            Assert.Equal((0, "Instalacja zakończona pomyślnie"), Run("-install", LocalCode));
            Assert.Equal((-1, "Urządzenie odrzuciło żądanie: Aplikacja jest już zainstalowana"), Run("-install", LocalCode));
            Assert.Equal((0, "Usuwanie zakończone pomyślnie"), Run("-uninstall", LocalCode));
            Assert.Equal((-1, "Urządzenie odrzuciło żądanie: Aplikacja nie jest zainstalowana"), Run("-uninstall", LocalCode));
        }

        [Fact]
        public void RejectsBadParametersAndUnreachableService()
        {
            Assert.Equal((-1, "Nieprawidłowe parametry instalacji"), Run("-install"));
            Assert.Equal((-1, "Nieprawidłowe parametry instalacji"), Run("-install", "abc"));
            Assert.Equal((-1, "Brak adresu sieciowego urządzenia"), Run("-install", NoAddressCode));
            // An unknown switch is expected to exit with -1 and print nothing.
            Assert.Equal((-1, ""), Run("-reinstall", LocalCode));
            Assert.Equal((-1, "Nieznany błąd"), Run("-install", SilentCode));
        }
    }
}
