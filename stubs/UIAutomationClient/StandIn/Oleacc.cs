// Stand-in for the Windows host API: the MSAA/IAccessible2 view of the in-memory element tree,
// as oleacc and an application such as a browser serve it.
namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// oleacc's functions over the stand-in's accessible objects.
    /// </summary>
    public static class Oleacc
    {
        /// <summary>
        /// Fills children from iChildStart on with the accessible objects of container's children;
        /// S_FALSE (1) when fewer than cChildren were there.
        /// </summary>
        public static int AccessibleChildren(object paccContainer, int iChildStart, int cChildren, object[] rgvarChildren, out int pcObtained)
        {
            var children = AccessibleObject.NodeOf(paccContainer).Children;
            pcObtained = 0;
            for (var i = iChildStart; i < children.Count && pcObtained < cChildren; i++)
            {
                rgvarChildren[pcObtained++] = children[i].Accessible.GetTransparentProxy();
            }

            return pcObtained == cChildren ? 0 : 1;
        }
    }
}
