namespace Balls.MapObjects.Interfaces
{/// <summary>
    /// This interface describes an object, that can hold elements,
    /// such as balls.
    /// 
    /// </summary>
    public interface IElementContainer
    {
        /// <summary>
        /// Returns, if the element container object is filled (e.g. with a moveable ball).
        /// </summary>
        bool isFilled { get; }

        /// <summary>
        /// Shows the element with which the element container is filled, if at all.
        /// This is mainly used for level creator purposes
        /// </summary>
        IElement filledWith { get; set; }
    }
}
