/*
 * Defines a parameterless experiment type whose key and two variant strings, test and control, are
 * fixed and handed to ExperimentBase.
 */
using Elvera.Domain.Abtesting.Model;

namespace Elvera.Domain.Experimentation.Base.Experiments
{
    public class EditFieldControllerFSMExperiment : ExperimentBase
    {
        public EditFieldControllerFSMExperiment() : base("llama_win_editor_fsm", "test", "control") { }
    }
}
