/*
 * Empty marker attribute; it carries no data, only its presence on a target.
 */
using System;
using DG.Tweening;

namespace Assets.Classes.Core.States
{
    public class EntryStateAttribute : Attribute
    {
    }
}
