/*
 * Holds the upload link read from the upload-request JSON response.
 */
namespace BetaRunner
{
    public class FileUploadUrlJson
    {
        public string fileUploadLink { get; set; }
    }
}
