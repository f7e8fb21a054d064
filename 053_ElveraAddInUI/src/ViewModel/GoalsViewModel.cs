/*
 * Holds the audience, formality and domain goals being edited, together with an UpdateGoals
 * command that submits them. The constructor copies the incoming goals and stores the subscription
 * flag, the domain flag and the upgrade command it is given. UpdateGoals is enabled only while the
 * current three values, combined into a Goals object and compared with Equals, differ from the
 * goals passed to the constructor. When run, it forwards a new Goals built from the current values
 * to setSpellcheckingGoals.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Elvera.Api.Data;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    using Domain = Elvera.Api.Data.Domain;

    public class GoalsViewModel : ReactiveObject
    {
        private Audience audience;
        private Formality formality;
        private Domain domain;

        public Audience Audience
        {
            get => audience;
            set
            {
                // A null assignment is ignored, so the property keeps its previous value; a null
                // goals argument therefore leaves all three properties null.
                if (value != null)
                {
                    this.RaiseAndSetIfChanged(ref audience, value);
                }
            }
        }

        public Formality Formality
        {
            get => formality;
            set
            {
                if (value != null)
                {
                    this.RaiseAndSetIfChanged(ref formality, value);
                }
            }
        }

        public Domain Domain
        {
            get => domain;
            set
            {
                if (value != null)
                {
                    this.RaiseAndSetIfChanged(ref domain, value);
                }
            }
        }

        public bool IsPremium { get; private set; }

        public bool IsDomainAvailable { get; private set; }

        public ReactiveCommand NavigateToUpgradePage { get;  }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> UpdateGoals { get; }

        public GoalsViewModel(Goals goals, bool hasActiveSubscription, bool isDomainAvailable, ReactiveCommand<object, System.Reactive.Unit> setSpellcheckingGoals, ReactiveCommand navigateToUpgradePage)
        {
            Audience = goals?.Audience;
            Formality = goals?.Formality;
            Domain = goals?.Domain;

            IsPremium = hasActiveSubscription;
            IsDomainAvailable = isDomainAvailable;

            NavigateToUpgradePage = navigateToUpgradePage;

            UpdateGoals = ReactiveCommand.CreateFromTask<System.Reactive.Unit>(async _ =>
            {
                var g = new Goals(Audience, Formality, Domain);
                // The observable returned by Execute is subscribed here without waiting for its
                // result, so UpdateGoals completes after Task.Yield and does not wait for the
                // goals to be applied.
                setSpellcheckingGoals?.Execute(g).Subscribe();
                await Task.Yield();
            }, this.WhenAny(
                gvm1 => gvm1.Audience, gvm1 => gvm1.Formality, gvm1 => gvm1.Domain,
                (a, f, d) => new Goals(a.GetValue(), f.GetValue(), d.GetValue()))
                .Select(newGoals => !newGoals.Equals(goals)));
        }
    }
}
