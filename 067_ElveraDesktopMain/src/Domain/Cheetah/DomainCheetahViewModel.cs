/*
 * Caches the latest QuillDelta from a cheetah view model's generated-text stream and reads the
 * text of its first insert; Initialize must run first.
 */
using System.Linq;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Domain.Models.Transforms;
using Elvera.Utils.Disposable;

namespace Elvera.Desktop.Main.Domain.Cheetah
{
	public class DomainCheetahViewModel : IDomainCheetahViewModel
	{
		public ICheetahViewModel CheetahViewModel { get; private set; }

		public QuillDelta CurrentResult { get; private set; }

		public System.IDisposable Initialize(ICheetahViewModel cheetahViewModel)
		{
			this.CheetahViewModel = cheetahViewModel;
			var sub = cheetahViewModel.GenerateTextResultReceived.Subscribe(new ActionObserver<QuillDelta>(delta =>
			{
				// Each new delta replaces the previous one.
				this.CurrentResult = delta;
			}));
			return new DisposeBag().Add(sub);
		}

		public string GetInsertionText()
		{
			// Null until a delta arrives, or if it has no insert operation; later inserts are
			// ignored.
			return CurrentResult?.Operations.FirstOrDefault(x => x.Type == QuillOperationType.Insert)?.Text;
		}
	}
}
