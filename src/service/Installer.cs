/*
 * Sends the serialized install data to the device's HTTP service on port 8080 at path /app, with
 * POST for install and DELETE for removal, and reports success from the status code alone. On a
 * non-success status, the response body behind a fixed prefix is kept in ErrorMessage for the
 * caller to show.
 */
using AppReg.models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace AppReg.service
{
    /// <summary>
    /// Installs or removes the application through the device's HTTP service
    /// </summary>
    public class Installer
    {
        /// <summary>
        /// One client is shared by every Installer instance, so connections can be reused.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();
        private readonly Device device;
        private readonly InstallData data;

        public string ErrorMessage { get; private set; }

        public Installer(Device device, InstallData data)
        {
            this.device = device;
            this.data = data;
        }

        public bool Install()
        {
            return Send(HttpMethod.Post);
        }

        public bool Remove()
        {
            return Send(HttpMethod.Delete);
        }

        /// <summary>
        /// Sends the installation data to the device; a refusal fills ErrorMessage
        /// </summary>
        private bool Send(HttpMethod method)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, "http://" + device.Address + ":8080/app");
            request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            HttpResponseMessage response = Client.Send(request);
            // For example, a 409 from DeviceStub with body "Aplikacja jest już zainstalowana"
            // yields the prefixed message that ProgramTests expects.
            if (!response.IsSuccessStatusCode)
                ErrorMessage = "Urządzenie odrzuciło żądanie: " + response.Content.ReadAsStringAsync().Result;
            return response.IsSuccessStatusCode;
        }
    }
}
