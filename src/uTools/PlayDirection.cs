/*
 * Loop styles and a signed play direction: Reverse -1, Toggle 0, Forward 1.
 */
namespace uTools 
{
	public enum LoopStyle
	{
		Once,
	    Loop,  
		PingPong
	}
	
	public enum PlayDirection
    {
        Reverse = -1,   
        Toggle = 0,     
        Forward = 1             
    }
}
