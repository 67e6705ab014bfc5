/*
 * Holds a single shared string constant, COMMENTS_DONE, for other code to reference.
 */
using UnityEngine;


public class CommonConstants
{
    public const string COMMENTS_DONE = "CommentDone";
    
}
