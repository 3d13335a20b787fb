namespace Ellano.Platform.Forms.Providers
{
}
