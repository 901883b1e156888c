namespace FendaRel
{
	/// <summary>
	/// Base class of all sensor components.
	/// </summary>
	public abstract class SensorGComponent : DeviceGComponent
	{
        /// <summary>
        /// Instructs the specific device to update its value. In 
        /// case of a hardware device this should send the instruction
        /// to make a measurement. The result should be stored in a buffer.
        /// Note: This method must not do a measurement itself.
        /// This should be performed within the ProcessorLoop.
        /// </summary>
        /// <returns>Measured value</returns>
        public abstract float GetValue();
	}
}
