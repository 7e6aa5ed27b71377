using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Insight
{
	/// <summary>
	/// Master error code list for all Insight error codes.
	/// </summary>
	internal enum ObdavioErrorCode
	{
		// Partner Control Protocol OBDAVIO Error values.
		NO_ERR = 0,                                     // No error
		/// <summary>
		/// This shares the value 0 with NO_ERR, so a reported 0 can mean either name. Enum.ToString
		/// on a value shared by several names may return any one of them, so 0 cannot be told apart
		/// by its name.
		/// </summary>
		INC_BNEC_DEVICE                                 
			= NO_ERR,
		/// <summary>
		/// The INC_BNEC_* entries count up from 0 (OBJECT = 1 through COMMUNICATION = 7). This
		/// order is the same class index that sets the 256-wide blocks of the SRVBN_ERR_* codes
		/// further down.
		/// </summary>
		INC_BNEC_OBJECT,
		INC_BNEC_PROPERTY,
		INC_BNEC_RESOURCES,
		INC_BNEC_SECURITY,
		INC_BNEC_SERVICES,
		INC_BNEC_VT,
		/// <summary>
		/// This is the last implicit entry at 7. The next explicit base jumps to 500, so codes 8 to
		/// 499 are unused here.
		/// </summary>
		INC_BNEC_COMMUNICATION,

		// Exception errors occur when the CPU encounters a hard fault
		// condition. Hard faults usually cannot be recovered by ignoring them.
		// They should be treated as a fatal error.
		CPU_BASE_ERR = 500,                             // CPU BaseErr
		/// <summary>
		/// The CPU exception codes count up from CPU_BASE_ERR, so this one is 501 and the list runs
		/// to 511 at TRAP. Reordering or inserting entries shifts every later value.
		/// </summary>
		CPU_EXCEPTION_UNKNOWN_ERR,                      // CPU Unknown Exception
		CPU_EXCEPTION_INTERRUPT_ERR,                    // CPU Interrupt Exception
		CPU_EXCEPTION_ADDRESS_LOAD_ERR,                 // CPU Load Address Error
		CPU_EXCEPTION_ADDRESS_STORE_ERR,                // CPU Store Address Error
		CPU_EXCEPTION_BUS_INSTRUCTION_FETCH_ERR,        // CPU Bus Instruction Fetch Error
		CPU_EXCEPTION_BUS_DATA_FETCH_ERR,               // CPU Bus Data Fetch Error
		CPU_EXCEPTION_SYSCALL_ERR,                      // CPU Syscall Exception
		CPU_EXCEPTION_BREAKPOINT_ERR,                   // CPU Breakpoint Exception
		CPU_EXCEPTION_RESERVED_INSTRUCTION_ERR,         // CPU Reserved Instruction Exception
		CPU_EXCEPTION_CPU_COPROC_UNUSABLE_ERR,          // CPU Caused Coprocessor unusable exception
		CPU_EXCEPTION_ARITHMETIC_OVERFLOW_ERR,          // CPU Arithmetic Overflow
		CPU_EXCEPTION_TRAP_ERR,                         // CPU Caused Trap Exception

		// 1000-1999 Hw layers errors
		HW_BASE_ERR = 1000,                             // Hw base err
		/// <summary>
		/// This is an alias for HW_BASE_ERR, so 1000 names both the layer base and the SPI base.
		/// The SPI codes that follow are 1001 to 1009.
		/// </summary>
		HWSPI_BASE_ERR = HW_BASE_ERR,                   // Hardware Spi base error
		HWSPI_NOT_INITIALIZED_ERR,                      // Hardware Spi not initialized
		HWSPI_READ_TIMEOUT_ERR,                         // Hardware Spi read timeout
		HWSPI_WRITE_TIMEOUT_ERR,                        // Hardware Spi write timeout
		HWSPI_TIMEOUT_ERR,                              // Hardware Spi timeout
		HWSPI_ARGUMENT_ERR,                             // Hardware/OS Spi argument error
		HWSPI_OVERRUN_ERR,                              // Hardware Spi overrun
		HWSPI_MODE_FAULT_ERR,                           // Hardware Spi mode fault
		HWSPI_MUTEX_TIMEOUT_ERR,                        // Hardware Spi mutex timeout
		/// <summary>
		/// This is 1009, the last SPI code. At most ten more fit before HWFLASH_BASE_ERR at 1020.
		/// </summary>
		HWSPI_RX_EMPTY_ERR,                             // Hardware Spi Rx FIFO empty
		
		/// <summary>
		/// Each sub-block from here on sets its base explicitly at a multiple of ten, and its
		/// members count up from base + 1. A block with more than nine members runs into the next
		/// base's numbers.
		/// </summary>
		HWFLASH_BASE_ERR = 1020,         			    // Hardware Flash base error
        /// <summary>
        /// This is 1021. The flash codes run to 1028 at UNIT_TEST_FAILED.
        /// </summary>
        HWFLASH_MISALIGNED_SRC_ADDR_ERR,                // Hardware Flash program misaligned src address
        HWFLASH_MISALIGNED_DEST_ADDR_ERR,               // Hardware Flash program misaligned dest address
        HWFLASH_INVALID_ERASE_START_ERR,                // Hardware Flash erase invalid start address
        HWFLASH_INVALID_ERASE_SIZE_ERR,                 // Hardware Flash erase invalid erase size
        HWFLASH_OPERATION_TIMEOUT_ERR,                  // Hardware Flash operation timeout
        HWFLASH_LOW_VOLTAGE_DETECTED_ERR,               // Hardware Flash low voltage detected
        HWFLASH_OPERATIONAL_ERR,                        // Hardware Flash operation failed
        HWFLASH_UNIT_TEST_FAILED_ERR,                   // Hardware Flash unit test failed
        
        HWMEM_BASE_ERR = 1030,                          // Hardware Mem Base error
        /// <summary>
        /// This is 1031. The memory codes end at 1034.
        /// </summary>
        HWMEM_COMPARE_FAILED_ERR,						// Hardware Mem compare failed
        HWMEM_CHAR_NOT_FOUND_ERR,						// Hardware Mem character not found		
        HWMEM_BIT_NOT_ZERO_ERROR,						// Hardware Mem bit location found to be non zero
        HWMEM_BIT_NOT_ONE_ERROR,						// Hardware Ment bit location found to be non one
        
		HWUART_BASE_ERR = 1040,                         // HW Uart base error
		/// <summary>
		/// This is 1041. The UART codes run to 1048 at TX_NOT_EMPTY.
		/// </summary>
		HWUART_INVALID_PORT_ERR,          				// HW Uart invalid channel error code
		HWUART_UNINITIALIZED_PORT_ERR,     				// HW Uart peripheral not initialized
		HWUART_TX_OVERRUN_ERR,             				// HW Uart transmit overrun
		HWUART_RX_UNDERRUN_ERR,            				// HW Uart receive underrun
		HWUART_RX_OVERRUN_ERR,             				// HW Uart receive overrun
		HWUART_RX_FRAMING_ERR,             				// HW Uart receive overrun
		HWUART_RX_PARITY_ERR,              				// HW Uart Rx Parity error
		HWUART_TX_NOT_EMPTY_ERR,           				// HW Uart tx not empty error

		HWADC_BASE_ERR = 1050,                          // HW ADC base error
		HWADC_INVALID_SAMPLE_NUMBER_ERR,                // HW ADC invalid sample number error

		HWPMP_BASE_ERR = 1060,                          // HW Parallel Master Port error
		HWPMP_BUSY_TIMEOUT_ERR,                         // HW Read or Write function busy/timeout error

        HWI2C_BASE_ERR = 1070,                          // HW I2C base error
        /// <summary>
        /// This is 1071. The I2C codes fill 1071 to 1078.
        /// </summary>
        HWI2C_INVALID_MODULE_ERR,                       // HW I2C invalid module error
        HWI2C_MODULE_NOT_INITIALIZED_ERR,               // HW I2C module not initialized
        HWI2C_MUTEX_TIMEOUT_ERR,               		    // HW I2C mutex timeout error
        HWI2C_NACK_ERR,                                 // HW I2C NACK error
        HWI2C_BUS_TIMEOUT_ERR,                          // HW I2C bus transaction timeout error
        HWI2C_BUS_CLEAR_ERR,                            // HW I2C bus clear error
        HWI2C_RECEIVE_OVERFLOW_ERR,                     // HW I2C buffer received invalid
        HWI2C_DEVICE_TRANSACTION_TIMEOUT_ERR,           // HW I2C device transaction timeout error
        
        HWGPIO_BASE_ERR = 1080,                         // HW GPIO base error
        HWGPIO_NOT_ANALOG_PIN_ERR,                      // HW GPIO non-analog GPIO pin

		// 2000-2999 services layer error
		SRV_BASE_ERR = 2000,                            // SRV base error
		/// <summary>
		/// This is an alias for SRV_BASE_ERR at 2000, so the task codes are 2001 and 2002.
		/// </summary>
		SRVTSK_BASE_ERR = SRV_BASE_ERR,         		// SRV Tsk base error
		SRVTSK_FAIL_ERR,             					// SRV Tsk Task Failed
		SRVTSK_END_OF_TASK_LIST_ERR, 					// SRV Tsk The end of the Task List whas reached

		SRVQ_BASE_ERR = 2010,                           // Service queue base error
		/// <summary>
		/// This is 2011. BLOCKED and YIELD follow as 2012 and 2013. They sit in the error space but
		/// are returned as status values.
		/// </summary>
		SRVQ_QUEUE_EMPTY_ERR,                     		// Service queue was empty
		SRVQ_QUEUE_BLOCKED,                     		// Service queue is magically blocked
		SRVQ_QUEUE_YIELD,                     			// It's time to yield

        SRV_BNDLTCS_BASE_ERR = 2020,                    // SRV BNDL OBDAVIO base error
        /// <summary>
        /// The BNDL OBDAVIO codes run from 2021 to 2036. The number does not follow the Nxx tag in the
        /// name: N01 is 2022, N04 is 2027 and N00 is 2036. Only three values are free before
        /// SRVBN_BASE_ERR at 2040.
        /// </summary>
        SRV_BNDLTCS_SEND_TIMEOUT_ERR,                   // SRV BNDL OBDAVIO did not send all data within specified timeout
        SRV_BNDLTCS_INVALID_COMMAND_N01_ERR,            // SRV BNDL OBDAVIO invalid command N, N01.
        SRV_BNDLTCS_COMMAND_CHECKSUM_N02_ERR,           // SRV BNDL OBDAVIO command checksum error, N02.
        SRV_BNDLTCS_INVALID_VALUE_N03_ERR,              // SRV BNDL OBDAVIO value not valid N03.
        SRV_BNDLTCS_BAD_HEX_VALUE_N07_ERR,              // SRV BNDL OBDAVIO bad hex value error, N07.
        SRV_BNDLTCS_COMMAND_NOT_SUPPORTED_ERR,          // SRV BNDL OBDAVIO command not supported
        SRV_BNDLTCS_COMMAND_FAILED_N04_ERR,             // SRV BNDL OBDAVIO command failed, N04.
        SRV_BNDLTCS_COMMAND_NO_RESPONSE_ERR,            // SRV BNDL OBDAVIO command has no response
        SRV_BNDLTCS_RECEIVE_TIMEOUT_ERR,                // SRV BNDL OBDAVIO receive timeout error
		SRV_BNDLTCS_DYNAMIC_LENGTH_INVALID_ERR,			// SRV BNDL OBDAVIO dynamic length is invalid error code
		SRV_BNDLTCS_DYNAMIC_CRC_INVALID_ERR,			// SRV BNDL OBDAVIO CRC Invalid error code
		SRV_BNDLTCS_UNRECOGNIZED_DR2_COMMAND_ERR,       // SRV BNDL OBDAVIO unrecognized dr2 command error
		SRV_BNDLTCS_INVALID_READ_LENGTH_ERR,            // SRV BNDL OBDAVIO invalid read length from a BACnet point
		SRV_BNDLTCS_BACNET_PDU_OVERFLOW_ERR,            // SRV BNDL OBDAVIO overflow of the BACnet PDU
		SRV_BNDLTCS_BACNET_SEND_PDU_ERR,                // SRV BNDL OBDAVIO sending of BACnet PDU over the DR2 bus failed
		/// <summary>
		/// This is 2036, the last BNDL OBDAVIO code.
		/// </summary>
		SRV_BNDLTCS_COMMAND_N00_ERR,                    // SRV BNDL OBDAVIO miscible N00 errors were displayed

		SRVBN_BASE_ERR = 2040,                          // SRV BN base error
		/// <summary>
		/// This is 2041. The SRVBN codes run to 2058 at CODEC_NOT_SUPPORTED, which leaves only 2059
		/// before the PDB base at 2060.
		/// </summary>
		SRVBN_CHAR_STRING_ANSI_INIT_ERR,                // SRV BN initializing character string with ANSI
		SRVBN_PROPERTY_LIST_LENGTH_ERR,                 // SRV BN property list length is invalid
		SRVBN_OBJECT_MUTEX_TIMEOUT_ERR,                 // SRV BN timeout trying to get a object memory manager mutex
		SRVBN_UNKNOWN_OBJECT_TAG_ERR,                   // SRV BN tag value for a BACnet object not recognized
		SRVBN_UNKNOWN_PROPERTY_TAG_ERR,                 // SRV BN tag value for a BACnet property not recognized
		SRVBN_OBJECT_NOT_COMMANDABLE_ERR,               // SRV BN can not change an object's value without priority array (not commandable)
		SRVBN_ADVANCED_MODE_DISABLED_ERR,               // SRV BN advanced mode must be set to execute this command
		SRVBN_ELEMENT_NOT_FOUND_ERR,                    // SRV BN element not found in the given list
		SRVBN_NO_CODEC_FOUND_ERR,                       // SRV BN no internal codec found
		SRVBN_NO_SPECIAL_EVENT_FOR_DATE_ERR,            // SRV BN no Special Event for the given date
		SRVBN_BNDLMSTP_RECEIVE_MISSED_PDU_ERR,          // SRV BN missed a MS/TP PDU
		SRVBN_BNDLMSTP_RECEIVE_OVERFLOW_ERR,            // SRV BN receive buffer overflow
		SRVBN_OBJECT_NOT_MIN_ON_OFF_TIME_ERR,           // SRV BN mini on/off time not met to obtain control of a point
		SRVBN_SCHEDULE_OVERFLOW_ERR,                    // SRV BN schedule overflowed
		SRVBN_CHANGED_PROP_QUEUE_OVERFLOW_ERR,			// SRV BN Changed Property Queue Overflow
		SRVBN_OBJECT_MUTEX_GIVE_ERR,      				// SRV BN error giving Object mutex
		SRVBN_PROPERTY_PROFILE_MAP_NOT_FOUND_ERR,       // SRV BN property profile map not found
		SRVBN_CODEC_NOT_SUPPORTED_ERR,                  // SRV BN codec entry is not supported in command

		SRVBN_PDB_BASE_ERR = 2060,						// SRV BN Promotional Database base err
		/// <summary>
		/// This is 2061. The PDB codes run to 2075 at DATABASE_UPGRADE_0, so fifteen members
		/// overflow a ten-wide slot. They still stay below SRVBN_UTIL_BASE_ERR at 2080.
		/// </summary>
		SRVBN_PDB_NOT_INITIALIZED_ERR,					// SRV BN Promotional Database not Initialized
		SRVBN_PDB_MUTEX_TIMEOUT_ERR,					// SRV BN Promotional Database mutex timeout
		SRVBN_PDB_INVALID_DATABASE_ID_ERR,				// SRV BN Promotional Database has invalid ID
		SRVBN_PDB_DATABASE_HEADER_CRC_ERR,				// SRV BN Promotional Database header CRC is invalid
		SRVBN_PDB_DATABASE_CRC_ERR,						// SRV BN Promotional Database CRC is invalid
		SRVBN_PDB_DATABASE_LENGTH_ERR,					// SRV BN Promotional Database length is too long
		SRVBN_PDB_DATABASE_VERSION_ERR,					// SRV BN Promotional Database version is invalid
		SRVBN_PDB_DATABASE_INCREASE_ERR,				// SRV BN Promotional Database increase failed
		SRVBN_PDB_MODULE_VERSION_ERR,					// SRV BN Promotional Database module version is invalid
		SRVBN_PDB_UNIT_TEST_FAILED_ERR,				   	// SRV BN Promotional Database unit test failed
		SRVBN_PDB_DO_NOT_FORMAT_ERR,      				// SRV BN Promotional Database DO_NOT_FORMAT hardware is set or ASIC hardware turned OFF
        SRVBN_PDB_LEGACY_HARDWARE1_DETECTED_ERR,		// SRV BN Promotional Database Legacy Hardware Detected
        SRVBN_PDB_LEGACY_HARDWARE2_DETECTED_ERR,		// SRV BN Promotional Database Legacy Hardware Detected
        SRVBN_PDB_DATABASE_PRODUCT_MODEL_ERR,			// SRV BN Promotional Database Product Model is invalid
		SRVBN_PDB_DATABASE_UPGRADE_0_ERR,				// SRV BN Promotional Database version is invalid

		SRVBN_UTIL_BASE_ERR = 2080,						// SRV BN Current Time base error
		/// <summary>
		/// This is 2081. The UTIL codes run to 2088.
		/// </summary>
		SRVBN_UTIL_COMPARE_FAILED_ERR,                  // SRV BN Util compare failed
		SRVBN_UTIL_COMPARE_EARLIER_ERR,				 	// SRV BN Util time is earlier then compared time
		SRVBN_UTIL_COMPARE_LATER_ERR,				 	// SRV BN Util time later then compared time
		SRVBN_UTIL_AMBIGUOUS_WEEKNDAY_ERR,              // SRV BN Util date to weekday error, WEEKNDAY is ambiguous
		SRVBN_UTIL_INVALID_VALUE_ERR,                   // SRV BN invalid value passed to function
		SRVBN_UTIL_NO_ACTIVE_VALUE_ERR,                 // SRV BN no active value found
		SRVBN_UTIL_UNIT_TEST_FAILED_ERR,				// SRV BN Utility unit test failed
		SRVBN_UTIL_INVALID_DELETE_IDX_ERR,				// SRV BN invalid index to delete from ScheduleOut object
		
		SRVBN_TEST_BASE_ERR = 2090,                     // SRV BN Test base error
		SRVBN_TEST_SCHEDULE_OBJECT_ERR,                 // SRV BN schedule object command did not match error
 
        SRVBNM_BASE_ERR = 2100,                         // SRV BNM base error
        SRVBNM_BACNET_STACK_MUTEX_TIMEOUT_ERR,          // BACnet Protocol Stack mutex timeout
        
		SRVSL_BASE_ERR = 2110,							// SRV SL base error
		SRVSL_COMMAND_COMPLETE_ERR,						// SRV SL command complete error, 
		SRVSL_RECEIVE_TIMEOUT_ERR,				        // SRV SL receive timeout error

		SRVTCSBUS_BASE_ERR = 2120,						// SRV OBDAVIO BUS base error
		SRVTCSBUS_INVALID_PROPERTY_ERR,             	// SRV OBDAVIO Bus attempt to read non-supported PROPERTY

		// 3000- 3799 drivers layers error
		DRV_BASE_ERR = 3000,                            // DRV base error
		DRVFLASH_BASE_ERR = 3010,                       // Drv Flash base error
        /// <summary>
        /// This is 3011. The driver flash codes run to 3018.
        /// </summary>
        DRVFLASH_SPIID_NOT_ENABLED_ERR,                 // Drv Flash SPI identifier is not enabled for use
        DRVFLASH_BAD_ID_ERR,                            // Drv Flash bad flash identifier
		DRVFLASH_INVALID_DEV_ERR,                       // Drv Flash NULL device
		DRVFLASH_PAGE_ERR,                              // Drv Flash Invalid or unknow page number
		DRVFLASH_BAD_ADDRESS_ERR,                       // Drv Flash Bad address
        DRVFLASH_TIMEOUT_ERR,                           // Drv Flash read/write/erase timeout
        DRVFLASH_MUTEX_TIMEOUT_ERR,                     // Drv Flash mutex timeout
        DRVFLASH_ERASE_BLOCK_SIZE_ERR,                  // Drv Flash erase block size error
        
        DRVRTC_BASE_ERR = 3020,                         // Drv RTC base error
        DRVRTC_INVALID_TIME_ERR,                        // Drv RTC invalid time

		DRVXBEE_BASE_ERR = 3030,						// Drv XBEE base error
		/// <summary>
		/// This is 3031. The XBEE codes run through 3043 at INVALID_SCAN_DURATION, so they already
		/// take 3040 to 3043. A new block based at 3040 would collide with them.
		/// </summary>
		DRVXBEE_AT_TIMEOUT,								// timeout waiting for AT response
		DRVXBEE_AT_ERROR_RESPONSE,						// error response to AT command
		DRVXBEE_AT_UNKNOWN_RESPONSE,					// unknown response to AT command
		DRVXBEE_RANGE_ERR,								// one or more command parameters out of range
		DRVXBEE_CONVERSION_ERR,							// one or more command parameters is not an acceptable format
		DRVXBEE_NODE_IDENT_FORMAT_ERR,					// Node Ident response returned not formated as expected
        DRVXBEE_BAUD_SYNC_ERR,                          // Baud rate is not equal in AT and API modes
        DRVXBEE_POWER_LEVEL_RANGE_ERR,                  // Power Level setting not within allowable range
        DRVXBEE_ENTER_AT_COMMAND_MODE_ERR,              // Entering AT command mode failed
        DRVXBEE_EXIT_AT_COMMAND_MODE_ERR,               // Exiting AT command mode failed
        DRVXBEE_TEST_BAUD_ERR,                          // One or more baud rates failed during statup test
        DRVXBEE_AT_RESPONSE_LENGTH_ERR,                 // AT Response received was truncated due to buffer size
        DRVXBEE_INVALID_SCAN_DURATION_ERR,              // Attempted to set scan duration outside valid range

		// 4000- 4799 BACnet control layers errors
		BAC_BASE_ERR = 4000,							// BAC base err
		/// <summary>
		/// This is an alias for BAC_BASE_ERR at 4000, so the setpoint adjust codes are 4001 and
		/// 4002.
		/// </summary>
		BACUSA_BASE_ERR = BAC_BASE_ERR,					// BACNET User Setpoint Adjust base err
		BACUSA_ADJUST_WHEN_UNOCCUPIED_ERR,				// BACNET User Setpoint Adjust disabled UnOccupied
		BACUSA_ADJUST_LIMIT_EXCEEDED_ERR,				// BACNET User Setpoint Adjust limit exceeded
        
        BACHCS_BASE_ERR = 4010,                         // BACNET Heating Cooling State base error
        BACHCS_UNIT_TEST_FAILED_ERR,                    // BACNET Heating Cooling State Unit test failed
        BACHCS_INVALID_STAGE_ERR,                       // BACNET Heating Cooling State Invalid Stage found
        
        BACOMC_BASE_ERR = 4020,                         // BACNET Occupied Mode Control base error
        BACOMC_MUTEX_TIMEOUT_ERR,                       // BACNET Occupied Mode Control mutex timeout error
        BACOMC_USER_OVERRIDE_DISABLED_ERR,              // BACNET Occupied Mode Control user override is disabled

		BACUT_BASE_ERR = 4030,							// BACNET Unit Test base err
		BACUT_UNIT_TEST_ERR,							// BACNET Unit Test error

		BACAO_BASE_ERR = 4040,							// BACNET Analog Output base err
		BACAO_UNSUPPORTED_AO_INSTANCE_ERR,				// BACNET Analog Output unsupported instance ID err

		BACVT_BASE_ERR = 4050,							// BACNET Virtual Tester base err
		BACVT_TEST_INT_PV_FAILURE_ERR,					// BACNET Virtual Tester Int PV failed
		BACVT_TEST_FLOAT_PV_FAILURE_ERR,				// BACNET Virtual Tester Float PV failed
		BACVT_INVALID_TEST_ERR,							// BACNET Virtual Tester invalid test ID
		
		BACCM_BASE_ERR = 4060,							// BACNET Control Manager Base err
		BACCM_CONTROL_SYNC_TIMEOUT_ERR,					// BACNET Control Manager Control Sync Timeout

		BACG_BASE_ERR = 4070,							// BACNET Garbage Base err
		BACG_SUSPEND_CONTROL_TIMEOUT_EXCEEDED_ERR,		// BACNET Garbage Suspend Control Timeout value Exceeded

		BACHCAC_BASE_ERR = 4080,						// BACNET Heating Cooling Action Control base error
		BACHCAC_FEATURE_NOT_SUPPORTED_ERR,				// BACNET Heating Cooling Action Control feature not supported

		BACMC_BASE_ERR = 4090,							// BACNET Mode control base error
		BACMC_FEATURE_NOT_SUPPORTED_ERR,				// BACNET Mode control feature not supported

		// 10,000- 10,299 Utility layers error codes
		UT_BASE_ERR = 10000,                            // UT base error
		/// <summary>
		/// This is an alias for UT_BASE_ERR at 10000, so UTSTRING_RANGE_ERR is 10001.
		/// </summary>
		UTSTRING_BASE_ERR = UT_BASE_ERR,                // UT String base Error
		UTSTRING_RANGE_ERR,                             // UT String function param out of allowable range

		UTTEA_BASE_ERR = 10010,                         // UT TEA base error
		UTTEA_NOT_BLOCK_MULT_ERR,                       // UT TEA bytes to encode/decypt not block multiple

		UTDFHE_BASE_ERR = 10020,                        // UT Data Flashh Heath Engine Base error
        UTDFHE_INVALID_BLOCK_START_ADDR,                // UT Data Flash Heath Engine, invalid block start address
        UTDFHE_INVALID_BLOCK_LENGTH,                    // UT Data Flash Heath Engine, invalid block length
        
		UTEM_BASE_ERR = 10030,							// UT Event Manager Base error
		UTEM_EVENT_NOT_FOUND_ERR,						// UT Event Manager Event not found error

		UTTIME_BASE_ERR = 10040,						// UT Event Manager Base error
		UTTIME_UNSUPPORTED_TIME_VALUE_ERR,				// UT Time Calendar Event Found
		UTTIME_TIME1_EARLIER_THEN_TIME2_ERR,			// UT Time error to indicate time 1 is earlier in date then time 2
		UTTIME_TIME2_EARLIER_THEN_TIME1_ERR,			// UT Time error to indicate time 2 is earlier in date then time 1
		UTTIME_TIME_INVALID_ERR,						// UT Invalid Time

		UTBLF_BASE_ERR = 10050,							// UT Boot Loader Firmware base error
		/// <summary>
		/// This is 10051. The boot loader codes run to 10059 at FIRMWARE_UPGRADED, which fills the
		/// ten-wide slot.
		/// </summary>
		UTBLF_PROG_FLASH_ACD_INVALID_ERR,				// UT Program Flash ACD invalid
		UTBLF_DATA_FLASH_ACD_INVALID_ERR,				// UT Data Flash ACD invalid
		UTBLF_PROG_FLASH_FW_IMAGE_INVALID_ERR,			// UT Program Flash FW invalid
		UTBLF_DATA_FLASH_FW_IMAGE_INVALID_ERR,			// UT Data Flash FW invalid
		UTBLF_DATA_FLASH_MODEL_MISMATCH_ERR,			// UT Data Flash model mismatch invalid
		UTBLF_DATA_FLASH_FILE_INVALID_ERR,				// UT Data Flash image file invalid
		UTBLF_FILE_FORMAT_NOT_SUPPORTED_ERR,			// UT File format not supported
		UTBLF_DATA_FLASH_FW_IMAGE_EMPTY_ERR,			// UT Data Flash FW image area is empty
        UTBLF_FIRMWARE_UPGRADED_ERR,                    // UT Firmware was upgraded
		
		UTADC_BASE_ERR = 10060,							// UT Analgo to Digital Converter base error
		UTADC_MUTEX_TIMEOUT_ERR,						// UT ADC mutex timeout
		UTADC_AVERAGE_CONVERSION_TIMEOUT_ERR,			// UT ADC average conversion timeout
		UTADC_NUM_SAMPLES_NOT_SUPPORTED_ERR,			// UT ADC number of samples not supported
		
		UTJQ_BASE_ERR = 10070,							// UT Job Queue base error
		UTJQ_JOB_ID_Q_OVERFLOW_ERR,						// UT Job ID overflow
		UTJQ_WAIT_FOR_JOB_TIMEOUT_ERR,					// UT Wait for job timeout (1 DowntimeThresholdSeconds measured in miliseconds)
		UTJQ_JOB_ID_Q_UNDERFLOW_ERR,					// UT Job ID underflow, no job ID given to vJobQUpdateChannelComplete
        UTJQ_WATCHDOG_TIMEOUT_ERR,                      // UT Job Q Watchdog timeout (1 DowntimeThresholdSeconds measured in PIC32 ticks)

		UTMATH_BASE_ERR = 10080,						// UT Math base error
		/// <summary>
		/// This is 10081. The math codes run to 10087.
		/// </summary>
		UTMATH_FIXED_POINT_RANGE_ERR,					// UT Math fixed point conversion out of fixed point range
		UTMATH_INT_PART_RANGE_ERR, 						// UT Math floating point conversion out of signed 16 bit range
		UTMATH_PRECISION_LOSS_ERR,						// UT Math floating point conversion would result in a loose of precision
		UTMATH_MATRIX_MULTIPLY_MISMATCH_ERR,			// UT Math matrix multiplication error
		UTMATH_MATRIX_ZERO_DETERMINATE_ERR,				// UT Math matrix solve error solution unstable due to near or actual zero determinate
		UTMATH_SORT_LIST_LENGTH_ERR,					// UT Math the length of the list expressed by the List Ptr is insufficient to hold all internal use values.
		
		UTFP_BASE_ERR = 10090,							// UT Factory Proving base error
		UTFP_UNKNOWN_STATE_ERR,							// UT Factory Proving state invalid
		UTFP_PROVING_DELAY_PARAM_INVALID_ERR,			// UT Factory Proving proving delay does not meet minimum requirements
		UTFP_RECOVERY_NUM_ATTEMPTS_PARAM_INVALID_ERR,	// UT Factory Proving recovery # of attemps does not meet minimum requirements
		UTFP_RECOVERY_RETRY_DELAY_PARAM_INVALID_ERR,	// UT Factory Proving recocery retry delay does not meet minimum requirements

		UTSPM_BASE_ERR = 10100,							// UT Setpoint Management base error
		UTSPM_USER_ADJUST_UNOCCUPIED_ERR,				// UT Setpoint Management user adjust unoccupied ERror
		UTSPM_USER_ADJUST_LIMIT_EXCEEDED_ERR,			// UT Setpoint Management user adjust imit excdeeded ERror
		
        UTMEAS_BASE_ERR = 10110,                        // UT Measurement Manager base error
        /// <summary>
        /// This is 10111. The measurement codes run to 10115.
        /// </summary>
        UTMEAS_CHANNEL_NOT_INITIALIZED_ERR,             // UT Measurement Manager channel not initialized
        UTMEAS_INVALID_CHANNEL_ID_ERR,                  // UT Measurement Manager invalid channel ID
        UTMEAS_MUTEX_TIMEOUT_ERR,                       // UT Measurement Manager mutex timeout error
        UTMEAS_MEAS_NOT_VALID_ERR,                      // UT Measurement Manager measurement not valid
        UTMEAS_STARTUP_READY_TIMEOUT_ERR,               // UT Measurement Manager startup ready timeout

        // 20000 - 20799 Firmware UI errors
		UB_BASE_ERR = 20000,
		/// <summary>
		/// This is an alias for UB_BASE_ERR at 20000. The system codes are 20001 to 20004.
		/// </summary>
		UBSTAT_SYS_BASE_ERR = UB_BASE_ERR,				// UB System base error
		UBSTAT_SYS_MALLOC_OVERFLOW_ERR,					// UB System Malloc Buffer Overflow
		UBSTAT_SYS_STACK_OVERFLOW_ERR,					// UB System RTOS Stack Overflow
		UBSTAT_SYS_ASSERT_ERR,							// UB System Assert Failure
		UBSTAT_SYS_NMI_ERR,     					    // UB System Non-Maskable Interrupt
		
		UBSTAT_UBUISCM_BASE_ERR = 20020,				// UB UISC Menu base error
		UBSTAT_UBUISCM_INVALID_SECURITY_CODE_ERR,		// UB UISCM access attempt with an Invalid Security Code
		UBSTAT_UBUISCM_UNSUPPORTED_OBJECT_TYPE_ERR,		// UI UISCM unsupported object type
		
		UBSTAT_UBUISC_BASE_ERR = 20030,					// UB UISC BNC Map base error
		/// <summary>
		/// This is 20031. The UISC map codes run to 20036.
		/// </summary>
		UBSTAT_UBUISC_GFX_ERR,							// UB UISC BNC Map GFX error
		UBSTAT_UBUISC_SCREEN_NOT_IMPLEMENTED_ERR,		// UB UISC BNC Map Screen page not supported error
		UBSTAT_UBUISC_STRING_TOO_LONG_ERR,				// UB UISC BNC Map the string element exceeds its max allowed length
		UBSTAT_UBUISC_SCREEN_NOT_FOUND_ERR,				// UB UISC BNC Map Screen not found, may never exist
		UBSTAT_UBUISC_NAVIGATION_OVERFLOW_ERR,			// UB UISC BNC Map navigation overflow
		UBSTAT_UBUISC_NAVIGATION_UNDERFLOW_ERR,			// UB UISC BNC Map navigation underflow
		
		UBSTAT_GFXGDD_BASE_ERR = 20040,                 // UB GFX GDDs base error
		UBSTAT_GFXGDD_OBJECT_CREATION_ERR,				// UB GFX GDDs failed to create an object
		
		UBSTAT_IOM_BASE_ERR = 20050,					// UB IO Manager base error
		UBSTAT_IOM_INVALID_MEAS_TOKEN_ERR,				// UB IO Manager invalid measurement token
		UBSTAT_IOM_CAL_READING_OUT_OF_RANGE_HIGH_ERR,	// UB IO Manager calibration reading out of range high
		UBSTAT_IOM_CAL_READING_OUT_OF_RANGE_LOW_ERR,	// UB IO Manager calibration reading out of range low
		
		UBSTAT_ODB_BASE_ERR = 20060,					// UB Outdoor Board base error
		UBSTAT_ODB_USER_NVM_FLUSH_MUTEX_TIMEOUT_ERR,	// UB Outdoor Board User NVM flush duty cycle mutex timeout error
		UBSTAT_ODB_USER_NVM_HE_FLUSH_MUTEX_TIMEOUT_ERR,	// UB Outdoor Board User NVM flush hold element mutex timeout error

		// Command layers error, these error codes are also used with the Insight
		// PC interface buffer.
		INSIGHT_BASE_ERR = 30000,						// INSIGHT base error
		/// <summary>
		/// This is an alias for INSIGHT_BASE_ERR at 30000. The command codes run from 30001 to
		/// 30016 at UNKNOWN_N0, which spills past 30010. The port block is therefore based at
		/// 30020.
		/// </summary>
		INSIGHT_CMD_BASE_ERR = INSIGHT_BASE_ERR,        // INSIGHT CMD base error
		INSIGHT_CMD_INVALID_LENGTH_ERR,					// INSIGHT CMD invalid length error
		INSIGHT_CMD_INVALID_FRAME_START_ERR,			// INSIGHT CMD invalid frame start error
		INSIGHT_CMD_INVALID_FRAME_END_ERR,				// INSIGHT CMD invalid frame end error
		INSIGHT_CMD_CHECKSUM_ERR,						// INSIGHT CMD checksum error
        INSIGHT_CMD_CRC_ERR,					        // INSIGHT CMD CRC error
        INSIGHT_CMD_RECEIVE_TIMEOUT_ERR,                // INSIGHT CMD  receive timeout error
        INSIGHT_CMD_NO_RESPONSE_ERR,                    // INSIGHT CMD  no response error
        INSIGHT_CMD_RESPONSE_COMMAND_MISMATCH_ERR,      // INSIGHT CMD  response received for different command
        INSIGHT_CMD_INVALID_COMMAND_ERR,                // INSIGHT CMD  invalid command
        INSIGHT_CMD_NULL_RESPONSE_ERR,                  // INSIGHT CMD  null response was returned 
        INSIGHT_CMD_COMMAND_CHECKSUM_ERR,               // INSIGHT CMD  command checksum error
        INSIGHT_CMD_INVALID_VALUE_ERR,                  // INSIGHT CMD  invalid value error
        INSIGHT_CMD_COMMAND_FAILED_ERR,                 // INSIGHT CMD  command failed
        INSIGHT_CMD_COMMAND_NOT_SUPPORTED_ERR,          // INSIGHT CMD  command not supported
		INSIGHT_CMD_BAD_HEX_VALUE_ERR,					// INSIGHT CMD  bad hex value
		INSIGHT_CMD_UNKNOWN_N0_ERR,                     // INSIGHT CMD  unknown N0 value was return

        INSIGHT_PORT_BASE_ERR = 30020,                  // INSIGHT PORT base error
        /// <summary>
        /// This is 30021. PORT_OPEN_ERR is 30022.
        /// </summary>
        INSIGHT_PORT_NOT_OPEN_ERR,                      // INSIGHT PORT is not open error
        INSIGHT_PORT_OPEN_ERR,                          // INSIGHT PORT is already open error

		// Ashrae Error Class codes are copied from Table 18-1 of the first
		// addenum to the BACnet standard.
		// http://www.bacnet.org/Bibliography/BACnet-Standard/BACnet-2001.pdf
		// The firmware adds 50,000 to each Ashrae Error Class code to get a port
		// specific Error Class Code
		SRVBN_ASHRAE_BASE_ERR = 50000,
		/// <summary>
		/// This shares 50000 with SRVBN_ASHRAE_BASE_ERR, so the two names are interchangeable for
		/// that value. Each code here is 50000 + class × 256 + standard error code, where the class
		/// index follows the INC_BNEC_* order. For example, OBJECT (class 1) gives 50256, and
		/// PROPERTY_UNKNOWN_PROPERTY is 50000 + 2 × 256 + 32 = 50544.
		/// </summary>
		SRVBN_ERR_DEVICE_OTHER = 50000,
		/// <summary>
		/// These entries are listed out of numeric order, so their position here does not sort
		/// them. Every value is explicit, which makes reordering harmless.
		/// </summary>
		SRVBN_ERR_DEVICE_BUSY = 50003,
		SRVBN_ERR_DEVICE_CONFIGURATION_IN_PROGRESS = 50002,
		SRVBN_ERR_DEVICE_OPERATIONAL_PROBLEM = 50025,
		SRVBN_ERR_DEVICE_INCONSISTENT_CONFIGURATION = 50129,
		SRVBN_ERR_DEVICE_INTERNAL_ERROR = 50131,
		SRVBN_ERR_DEVICE_NOT_CONFIGURED = 50132,

		
		/// <summary>
		/// This begins the object class at 50000 + 256. Its codes run up to 50511.
		/// </summary>
		SRVBN_ERR_OBJECT_OTHER = 50256,
		SRVBN_ERR_OBJECT_DYNAMIC_CREATION_NOT_SUPPORTED = 50260,
		SRVBN_ERR_OBJECT_NO_OBJECTS_OF_SPECIFIED_TYPE = 50273,
		SRVBN_ERR_OBJECT_DELETION_NOT_PERMITTED = 50279,
		SRVBN_ERR_OBJECT_IDENTIFIER_ALREADY_EXISTS = 50280,
		SRVBN_ERR_OBJECT_READ_ACCESS_DENIED = 50283,
		SRVBN_ERR_OBJECT_UNKNOWN_OBJECT = 50287,
		SRVBN_ERR_OBJECT_UNSUPPORTED_OBJECT_TYPE = 50292,
		SRVBN_ERR_OBJECT_BUSY = 50338,
		SRVBN_ERR_OBJECT_FILE_FULL = 50384,
		SRVBN_ERR_OBJECT_LOG_BUFFER_FULL = 50331,
		SRVBN_ERR_OBJECT_NO_ALARM_CONFIGURED = 50330,
		SRVBN_ERR_OBJECT_OBJ_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED = 50301,

		/// <summary>
		/// This begins the property class at 50000 + 512. VALUE_TOO_LONG is 50512 + 134 = 50646.
		/// </summary>
		SRVBN_ERR_PROPERTY_OTHER = 50512,
		SRVBN_ERR_PROPERTY_PROPERTY_CHARACTER_SET_NOT_SUPPORTED = 50553,
		SRVBN_ERR_PROPERTY_DATATYPE_NOT_SUPPORTED = 50559,
		SRVBN_ERR_PROPERTY_INCONSISTENT_SELECTION_CRITERION = 50520,
		SRVBN_ERR_PROPERTY_INVALID_ARRAY_INDEX = 50554,
		SRVBN_ERR_PROPERTY_INVALID_DATA_TYPE = 50521,
		SRVBN_ERR_PROPERTY_NOT_COV_PROPERTY = 50556,
		SRVBN_ERR_PROPERTY_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED = 50557,
		SRVBN_ERR_PROPERTY_IS_NOT_AN_ARRAY = 50562,
		SRVBN_ERR_PROPERTY_READ_ACCESS_DENIED = 50539,
		SRVBN_ERR_PROPERTY_UNKNOWN_PROPERTY = 50544,
		SRVBN_ERR_PROPERTY_VALUE_OUT_OF_RANGE = 50549,
		SRVBN_ERR_PROPERTY_WRITE_ACCESS_DENIED = 50552,
		SRVBN_ERR_PROPERTY_DUPLICATE_NAME = 50560,
		SRVBN_ERR_PROPERTY_DUPLICATE_OBJECT_ID = 50561,
		SRVBN_ERR_PROPERTY_LOGGED_VALUE_PURGED = 50588,
		SRVBN_ERR_PROPERTY_NO_PROPERTY_SPECIFIED = 50589,
		SRVBN_ERR_PROPERTY_NOT_CONFIGURED_FOR_TRIGGERED_LOGGING = 50590,
		SRVBN_ERR_PROPERTY_UNKNOWN_FILE_SIZE = 50634,
		SRVBN_ERR_PROPERTY_VALUE_NOT_INITIALIZED = 50584,
		SRVBN_ERR_PROPERTY_VALUE_TOO_LONG = 50646,

		/// <summary>
		/// This begins the resources class at 50000 + 768. OUT_OF_MEMORY is 50768 + 133 = 50901.
		/// </summary>
		SRVBN_ERR_RESOURCES_OTHER = 50768,
		SRVBN_ERR_RESOURCES_NO_SPACE_FOR_OBJECT = 50786,
		SRVBN_ERR_RESOURCES_NO_SPACE_TO_ADD_LIST_ELEMENT = 50787,
		SRVBN_ERR_RESOURCES_NO_SPACE_TO_WRITE_PROPERTY = 50788,
		SRVBN_ERR_RESOURCES_OUT_OF_MEMORY = 50901,

		/// <summary>
		/// This begins the security class at 50000 + 1024 = 51024.
		/// </summary>
		SRVBN_ERR_SECURITY_OTHER = 51024,
		SRVBN_ERR_SECURITY_AUTHENTICATION_FAILED = 51025,
		SRVBN_ERR_SECURITY_INCOMPATIBLE_SECURITY_LEVELS = 51030,
		SRVBN_ERR_SECURITY_INVALID_OPERATOR_NAME = 51036,
		SRVBN_ERR_SECURITY_KEY_GENERATION_ERROR = 51039,
		SRVBN_ERR_SECURITY_PASSWORD_FAILURE = 51050,
		SRVBN_ERR_SECURITY_SECURITY_NOT_SUPPORTED = 51052,
		SRVBN_ERR_SECURITY_TIMEOUT = 51054,
		SRVBN_ERR_SECURITY_ACCESS_DENIED = 51109,
		SRVBN_ERR_SECURITY_BAD_DESTINATION_ADDRESS = 51110,
		SRVBN_ERR_SECURITY_BAD_DESTINATION_DEVICE_ID = 51111,
		SRVBN_ERR_SECURITY_BAD_SIGNATURE = 51112,
		SRVBN_ERR_SECURITY_BAD_SOURCE_ADDRESS = 51113,
		SRVBN_ERR_SECURITY_BAD_TIMESTAMP = 51114,
		SRVBN_ERR_SECURITY_CANNOT_USE_KEY = 51115,
		SRVBN_ERR_SECURITY_CANNOT_VERIFY_MESSAGE_ID = 51116,
		SRVBN_ERR_SECURITY_CORRECT_KEY_REVISION = 51117,
		SRVBN_ERR_SECURITY_DESTINATION_DEVICE_ID_REQUIRED = 51118,
		SRVBN_ERR_SECURITY_DUPLICATE_MESSAGE = 51119,
		SRVBN_ERR_SECURITY_ENCRYPTION_NOT_CONFIGURED = 51120,
		SRVBN_ERR_SECURITY_ENCRYPTION_REQUIRED = 51121,
		SRVBN_ERR_SECURITY_INCORRECT_KEY = 51122,
		SRVBN_ERR_SECURITY_INVALID_KEY_DATA = 51123,
		SRVBN_ERR_SECURITY_KEY_UPDATE_IN_PROGRESS = 51124,
		SRVBN_ERR_SECURITY_MALFORMED_MESSAGE = 51125,
		SRVBN_ERR_SECURITY_NOT_KEY_SERVER = 51126,
		SRVBN_ERR_SECURITY_NOT_CONFIGURED = 51127,
		SRVBN_ERR_SECURITY_SOURCE_SECURITY_REQUIRED = 51128,
		SRVBN_ERR_SECURITY_TOO_MANY_KEYS = 51129,
		SRVBN_ERR_SECURITY_UNKNOWN_AUTHENTICATION_TYPE = 51130,
		SRVBN_ERR_SECURITY_UNKNOWN_KEY = 51131,
		SRVBN_ERR_SECURITY_UNKNOWN_KEY_REVISION = 51132,
		SRVBN_ERR_SECURITY_UNKNOWN_SOURCE_MESSAGE = 51133,
		SRVBN_ERR_SECURITY_SECURITY_READ_ACCESS_DENIED = 51051,
		/// <summary>
		/// The name says SUCCESS, but the value is still in the error range at 51108. Testing
		/// against NO_ERR does not treat it as success.
		/// </summary>
		SRVBN_ERR_SECURITY_SUCCESS = 51108,
		SRVBN_ERR_SECURITY_SECURITY_WRITE_ACCESS_DENIED = 51064,

		/// <summary>
		/// This begins the services class at 50000 + 1280 = 51280.
		/// </summary>
		SRVBN_ERR_SERVICES_OTHER = 51280,
		SRVBN_ERR_SERVICES_CHARACTER_SET_NOT_SUPPORTED = 51321,
		SRVBN_ERR_SERVICES_COV_SUBSCRIPTION_FAILED = 51323,
		SRVBN_ERR_SERVICES_DUPLICATE_NAME = 51328,
		SRVBN_ERR_SERVICES_DUPLICATE_OBJECT_ID = 51329,
		SRVBN_ERR_SERVICES_FILE_ACCESS_DENIED = 51285,
		SRVBN_ERR_SERVICES_INCONSISTENT_PARAMETERS = 51287,
		SRVBN_ERR_SERVICES_INVALID_CONFIGURATION_DATA = 51326,
		SRVBN_ERR_SERVICES_INVALID_FILE_ACCESS_METHOD = 51290,
		SRVBN_ERR_SERVICES_INVALID_FILE_START_POSITION = 51291,
		SRVBN_ERR_SERVICES_INVALID_PARAMETER_DATA_TYPE = 51293,
		SRVBN_ERR_SERVICES_INVALID_TIME_STAMP = 51294,
		SRVBN_ERR_SERVICES_MISSING_REQUIRED_PARAMETER = 51296,
		SRVBN_ERR_SERVICES_SRV_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED = 51325,
		SRVBN_ERR_SERVICES_PROPERTY_IS_NOT_A_LIST = 51302,
		SRVBN_ERR_SERVICES_REQUEST_DENIED = 51309,
		SRVBN_ERR_SERVICES_COMMUNICATION_DISABLED = 51363,
		SRVBN_ERR_SERVICES_INCONSISTENT_OBJECT_TYPE = 51410,
		SRVBN_ERR_SERVICES_INVALID_EVENT_STATE = 51353,
		SRVBN_ERR_SERVICES_INVALID_TAG = 51337,
		SRVBN_ERR_SERVICES_LIST_ELEMENT_NOT_FOUND = 51361,
		SRVBN_ERR_SERVICES_PARAMETER_OUT_OF_RANGE = 51360,
		SRVBN_ERR_SERVICES_SERVICES_PROPERTY_IS_NOT_AN_ARRAY = 51330,
		SRVBN_ERR_SERVICES_UNKNOWN_SUBSCRIPTION = 51359,
		SRVBN_ERR_SERVICES_SERVICES_VALUE_OUT_OF_RANGE = 51317,

		/// <summary>
		/// This begins the VT class at 50000 + 1536 = 51536.
		/// </summary>
		SRVBN_ERR_VT_OTHER = 51536,
		SRVBN_ERR_VT_UNKNOWN_VT_CLASS = 51570,
		SRVBN_ERR_VT_UNKNOWN_VT_SESSION = 51571,
		SRVBN_ERR_VT_NO_VT_SESSIONS_AVAILABLE = 51557,
		SRVBN_ERR_VT_SESSION_ALREADY_CLOSED = 51574,
		SRVBN_ERR_VT_SESSION_TERMINATION_FAILURE = 51575,

		/// <summary>
		/// This begins the communication class at 50000 + 1792 = 51792. The highest code in the
		/// list is ABORT_SECURITY_ERROR at 51928.
		/// </summary>
		SRVBN_ERR_COMM_OTHER = 51792,
		SRVBN_ERR_COMM_ABORT_BUFFER_OVERFLOW = 51843,
		SRVBN_ERR_COMM_ABORT_INVALID_APDU_IN_THIS_STATE = 51844,
		SRVBN_ERR_COMM_ABORT_PREEMPTED_BY_HIGHER_PRIORITY_TASK = 51845,
		SRVBN_ERR_COMM_ABORT_SEGMENTATION_NOT_SUPPORTED = 51846,
		SRVBN_ERR_COMM_ABORT_PROPRIETARY = 51847,
		SRVBN_ERR_COMM_ABORT_OTHER = 51848,
		SRVBN_ERR_COMM_NETWORK_DOWN = 51850,
		SRVBN_ERR_COMM_REJECT_BUFFER_OVERFLOW = 51851,
		SRVBN_ERR_COMM_REJECT_INCONSISTENT_PARAMETERS = 51852,
		SRVBN_ERR_COMM_REJECT_INVALID_PARAMETER_DATA_TYPE = 51853,
		SRVBN_ERR_COMM_REJECT_INVALID_TAG = 51854,
		SRVBN_ERR_COMM_REJECT_MISSING_REQUIRED_PARAMETER = 51855,
		SRVBN_ERR_COMM_REJECT_PARAMETER_OUT_OF_RANGE = 51856,
		SRVBN_ERR_COMM_REJECT_TOO_MANY_ARGUMENTS = 51857,
		SRVBN_ERR_COMM_REJECT_UNDEFINED_ENUMERATION = 51858,
		SRVBN_ERR_COMM_REJECT_UNRECOGNIZED_SERVICE = 51859,
		SRVBN_ERR_COMM_REJECT_PROPRIETARY = 51860,
		SRVBN_ERR_COMM_REJECT_OTHER = 51861,
		SRVBN_ERR_COMM_UNKNOWN_DEVICE = 51862,
		SRVBN_ERR_COMM_UNKNOWN_ROUTE = 51863,
		SRVBN_ERR_COMM_NOT_ROUTER_TO_DNET = 51902,
		SRVBN_ERR_COMM_ROUTER_BUSY = 51903,
		SRVBN_ERR_COMM_UNKNOWN_NETWORK_MESSAGE = 51904,
		SRVBN_ERR_COMM_MESSAGE_TOO_LONG = 51905,
		SRVBN_ERR_COMM_SECURITY_ERROR = 51906,
		SRVBN_ERR_COMM_ADDRESSING_ERROR = 51907,
		SRVBN_ERR_COMM_WRITE_BDT_FAILED = 51908,
		SRVBN_ERR_COMM_READ_BDT_FAILED = 51909,
		SRVBN_ERR_COMM_REGISTER_FOREIGN_DEVICE_FAILED = 51910,
		SRVBN_ERR_COMM_READ_FDT_FAILED = 51911,
		SRVBN_ERR_COMM_DELETE_FDT_ENTRY_FAILED = 51912,
		SRVBN_ERR_COMM_DISTRIBUTE_BROADCAST_FAILED = 51913,
		SRVBN_ERR_COMM_ABORT_APDU_TOO_LONG = 51915,
		SRVBN_ERR_COMM_ABORT_APPLICATION_EXCEEDED_REPLY_TIME = 51916,
		SRVBN_ERR_COMM_ABORT_OUT_OF_RESOURCES = 51917,
		SRVBN_ERR_COMM_ABORT_TSM_TIMEOUT = 51918,
		SRVBN_ERR_COMM_ABORT_WINDOW_SIZE_OUT_OF_RANGE = 51919,
		SRVBN_ERR_COMM_ABORT_INSUFFICIENT_SECURITY = 51927,
		SRVBN_ERR_COMM_ABORT_SECURITY_ERROR = 51928,

		/// <summary>
		/// 65535 is the largest 16-bit unsigned value, and every listed code stays below it. The
		/// enum itself is an int, so nothing here stops a larger value from being cast in.
		/// </summary>
		MAX_ERR = 65535,
	}
}
