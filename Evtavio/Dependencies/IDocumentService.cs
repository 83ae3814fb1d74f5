namespace Evtavio.Dependencies
{
    public interface IDocumentService
    {
        void OpenFileFromUrl(string url);
    }
}
