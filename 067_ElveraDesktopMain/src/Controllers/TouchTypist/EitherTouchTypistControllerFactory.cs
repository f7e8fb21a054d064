/*
 * Picks between an old and a new touch typist controller, building each lazily from its factory on
 * first use and caching it. The settings flag is read on every access to Instance, so flipping it
 * at runtime can leave both controllers alive.
 */
using System;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Domain.TextChecking.TouchTypist;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.Controllers.TouchTypist {
    public class EitherTouchTypistControllerFactory : IDisposable
    {
        /// <summary>
        /// Both stay null until first requested, and each is then reused for the life of this
        /// object.
        /// </summary>
        ITouchTypistController _newController;
        ITouchTypistControllerOld _oldController;
        private readonly Func<ITouchTypistControllerOld> _oldFactory;
        private readonly Func<ITouchTypistController> _newFactory;
        private readonly ITouchTypistSettings _settings;

        public EitherTouchTypistControllerFactory(Func<ITouchTypistControllerOld> oldFactory, Func<ITouchTypistController> newFactory, ITouchTypistSettings settings)
        {
            _oldFactory = oldFactory;
            _newFactory = newFactory;
            _settings = settings;
        }

        public ITouchTypistController NewTouchTypistController =>
            _newController ?? (_newController = _newFactory());

        public ITouchTypistControllerOld OldTouchTypistController =>
            _oldController ?? (_oldController = _oldFactory());

        /// <summary>
        /// A new controller goes on the Right and an old one on the Left.
        /// </summary>
        public Either<ITouchTypistControllerOld, ITouchTypistController> Instance => 
            _settings.IsNewTriggerEnabled ? Right<ITouchTypistControllerOld, ITouchTypistController>(NewTouchTypistController) : Left<ITouchTypistControllerOld, ITouchTypistController>(OldTouchTypistController);

        public void Dispose()
        {
            // Only controllers that were actually created are disposed, which may be none, one or
            // both.
            _newController?.Dispose();
            _oldController?.Dispose();
        }
    }
}
