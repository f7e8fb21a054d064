/*
 * Times the opening of a document in stages: Start, then begin and end pairs for clearing and
 * creating child instances, sidebar setup, sidebar display and alert marking, then Finish.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IOpenDocumentMetrics
    {
        void Start(bool isInline, bool isAuto);
        void ClearChildInstances();
        void ClearChildInstancesEnd();
        void CreateChildInstance();
        void CreateChildInstanceEnd();
        void InitSideBar();
        void InitSideBarEnd();

        void ShowSideBar();
        void ShowSideBarEnd();
        void StartMarkAlerts();
        void StartMarkAlertsEnd();
        void Finish();
    }
}
