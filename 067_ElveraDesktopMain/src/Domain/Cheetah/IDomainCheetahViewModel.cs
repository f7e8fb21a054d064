/*
 * Contract for wrapping a cheetah view model, returning a subscription handle and insertion text.
 */
using Elvera.Domain.Application.View.Cheetah;
using System;

namespace Elvera.Desktop.Main.Domain.Cheetah
{
	public interface IDomainCheetahViewModel
	{
		ICheetahViewModel CheetahViewModel { get; }

		IDisposable Initialize(ICheetahViewModel cheetahViewModel);

		string GetInsertionText();
	}
}
