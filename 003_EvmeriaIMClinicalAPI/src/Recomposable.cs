/*
 * Wraps one MEF import. Once a container composes an instance, Value holds the matching export,
 * and it may be replaced when the exports change.
 */
using System.ComponentModel.Composition;

namespace Evmeria.IM.ClinicalAPI
{
    /*
     * Class wrapper for easy MEF recompositions...
     
        Just wrap your part within a Recomposable class:
        Recomposable<T> recomposablePart = new Recomposable<T>();
        
     
 */
    public class Recomposable<T>
    {
        [Import(AllowRecomposition = true)]
        public T Value { get; private set; }
    }
}
