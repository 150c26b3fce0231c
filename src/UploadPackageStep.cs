/*
 * Declares the callback signature that takes a single string message for upload package steps.
 */
namespace BetaRunner
{
    public delegate void HandleUploadPackageStep(string msg);
}
