/*
 * WCF contract with three request-reply operations that exchange byte arrays. The explicit
 * namespace and Name values fix the names used on the wire, so renaming a C# method leaves the
 * service binding intact.
 */
using System.ServiceModel;

namespace Common.Animations.Contract.AnimationService
{
    [ServiceContract(Namespace = "http://services.contracts.dratedex.com/waltr2service", Name = "IAnimationService")]
    public interface IAnimationService
    {
        [OperationContract(Name = "PrepareAnimationOnPNGformatting")]
        byte[] PrepareAnimationOnPNGformatting(byte[] shadowDepth, byte[] universalIdentificationBitmap);

        [OperationContract(Name = "ReturnBitmapAnimatedElement")]
        byte[] ReturnBitmapAnimatedElement(byte[] BitmapPaxmlBytes, byte[] ValidBitmap83Bytes);

        [OperationContract(Name = "GetClassicDeviceProperties")]
        byte[] GetClassicDeviceProperties(string drive);
    }
}
