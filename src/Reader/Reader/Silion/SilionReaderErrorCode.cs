using System;

namespace Milanix.Reader.Silion
{
    /// <summary>
    /// Codes are grouped by range: 0x01xx command and message faults, 0x02xx bootloader, 0x04xx tag
    /// protocol, 0x05xx radio and antenna, and 0x06xx tag buffer. After those come 0x7F00 for
    /// unknown errors, 0x80xx and 0x90xx for the communication module, and single-byte codes for
    /// the g2 module. No member is zero, so default(SilionReaderErrorCode) has no name.
    /// </summary>
    public enum SilionReaderErrorCode
    {
        /// <summary>
        /// Every number is written out explicitly, and the trailing comment gives its decimal form,
        /// e.g. 0x0100 is 256. Keep both in step when adding a code.
        /// </summary>
        FAULT_MSG_WRONG_NUMBER_OF_DATA = 0x0100,  /*!< 256, Message length was not correct */
        FAULT_INVALID_OPCODE = 0x0101,            /*!< 257, Invalid command operation code */
        FAULT_UNIMPLEMENTED_OPCODE = 0x0102,      /*!< 258, Command is legal but not implemented */
        FAULT_MSG_POWER_TOO_HIGH = 0x0103,        /*!< 259, Requested output power was too high */
        FAULT_MSG_INVALID_FREQ_RECEIVED = 0x0104, /*!< 260, Requested frequency is unsupported */
        FAULT_MSG_INVALID_PARAMETER_VALUE = 0x0105, /*!< 261, Parameter out of range */
        FAULT_MSG_POWER_TOO_LOW = 0x0106,         /*!< 262, Requested output power was too low */
        FAULT_UNIMPLEMENTED_FEATURE = 0x0109,     /*!< 265, Unimplemented Feature */
        FAULT_INVALID_BAUD_RATE = 0x010A,         /*!< 266, Invalid reader baud rate */

        FAULT_BL_INVALID_IMAGE_CRC = 0x0200,      /*!< 512, Invalid App image CRC*/
        FAULT_BL_INVALID_APP_END_ADDR = 0x0201,   /*!< 513, Bootloader BL_Cmd_Check_If_Bootload_Needed App's end address invalid*/

        FAULT_NO_TAGS_FOUND = 0x0400,             /*!< 1024, No tag found (if silent mode) or operation otherwise timed out */
        FAULT_NO_PROTOCOL_DEFINED = 0x0401,       /*!< 1025, No tag protocol specified */
        FAULT_INVALID_PROTOCOL_SPECIFIED = 0x0402, /*!< 1026, Invalid tag protocol specified */
        FAULT_WRITE_PASSED_LOCK_FAILED = 0x0403,   /*!< 1027, Tag write passed but lock failed */
        FAULT_PROTOCOL_NO_DATA_READ = 0x0404,      /*!< 1028, Protocol-specific CRC error on returned data */
        FAULT_AFE_NOT_ON = 0x0405,                 /*!< 1029, Antenna not connected or other hardware failure */
        FAULT_PROTOCOL_WRITE_FAILED = 0x0406,      /*!< 1030, Write failed */
        FAULT_NOT_IMPLEMENTED_FOR_THIS_PROTOCOL = 0x0407, /*!< 1031, Specified opcode not implemented for the specified protocol category */
        FAULT_PROTOCOL_INVALID_WRITE_DATA = 0x408, /*!< 1032, Invalid data to write */
        FAULT_PROTOCOL_INVALID_ADDRESS = 0x0409,   /*!< 1033, Returned tag memory address out of range */
        FAULT_GENERAL_TAG_ERROR = 0x040A,          /*!< 1034, Label General Error */
        FAULT_DATA_TOO_LARGE = 0x040B,             /*!< 1035, Too much data requested that prevents space for required label overhead */
        FAULT_PROTOCOL_INVALID_KILL_PASSWORD = 0x040C, /*!< 1036, Kill failed due to zero-valued kill password */
        FAULT_PROTOCOL_KILL_FAILED = 0x040E,       /*!< 1038, Kill failed due to nonzero kill password */
        FAULT_PROTOCOL_BIT_DECODING_FAILED = 0x040F, /*!< 1039, Tag backscatter error during read operation */
        FAULT_PROTOCOL_INVALID_EPC = 0x0410,       /*!< 1040, Wrong EPC detected */
        FAULT_PROTOCOL_INVALID_NUM_DATA = 0x0411,  /*!< 1041, Length of data to write exceeds tag writeable memory size */

        /// <summary>
        /// These Gen2 codes sit inside the 0x04xx range at 0x420..0x430. New tag protocol codes
        /// must avoid that band.
        /// </summary>
        FAULT_GEN2_PROTOCOL_OTHER_ERROR = 0x420,            /*!< 1056, The Tag Didn't Reply*/
        FAULT_GEN2_PROTOCOL_MEMORY_OVERRUN_BAD_PC = 0x423,  /*!< 1059, Address Out Of Range Or Wrong PC Bits Reply By Tag*/
        FAULT_GEN2_PROTOCOL_MEMORY_LOCKED = 0x424,          /*!< 1060, The Memory Location Was locked And The Operation Failed*/
        FAULT_GEN2_PROTOCOL_INSUFFICIENT_POWER = 0x42B,     /*!< 1067, Not enough power in field to perform the operation*/
        FAULT_GEN2_PROTOCOL_NON_SPECIFIC_ERROR = 0x42F,     /*!< 1071, Non Specific Error Reply From Tag*/
        FAULT_GEN2_PROTOCOL_UNKNOWN_ERROR = 0x430,          /*!< 1072, Unknown Error*/

        FAULT_AHAL_INVALID_FREQ = 0x0500,         /*!< 1280 Invalid operating frequency */
        FAULT_AHAL_CHANNEL_OCCUPIED = 0x0501,     /*!< 1281 Frequency channel is occupied, us only */
        FAULT_AHAL_TRANSMITTER_ON = 0x0502,       /*!< 1282 System attempting to set freq with transmit on, v1 only */
        FAULT_ANTENNA_NOT_CONNECTED = 0x0503, /*!< 1283, Attempt to send without an antenna connected */
        FAULT_TEMPERATURE_EXCEED_LIMITS = 0x0504, /*!< 1284, Reader is too hot, shut down to protect the circuitry */
        FAULT_HIGH_RETURN_LOSS = 0x0505, /*!< 1285, Antenna return loss is too high */

        FAULT_TAG_ID_BUFFER_NOT_ENOUGH_TAGS_AVAILABLE = 0x0600,   /*!< 1536 not enough tags in tag buffer to complete operation */
        FAULT_TAG_ID_BUFFER_FULL = 0x0601,                        /*!< 1537 tag buffer overflowed */
        FAULT_TAG_ID_BUFFER_REPEATED_TAG_ID = 0x0602,             /*!< 1538 same tag ID returned twice during Read TagID Multiple */
        FAULT_TAG_ID_BUFFER_NUM_TAG_TOO_LARGE = 0x0603,           /*!< 1539 NUMTAG parameter requested too many tags */

        FAULT_SYSTEM_UNKNOWN_ERROR = 0x7F00,      /*!< 32512 An error of unknown type was detected */

        //vs 通讯模块的
        err_Open_Neport = 0x8000,
        /// <summary>
        /// This group counts up from 0x8000 with no gaps. Adding a code means taking the next free
        /// value.
        /// </summary>
        err_Log_In = 0x8001,
        err_Set_Baud = 0x8002,
        err_Set_Ip = 0x8003,
        err_Log_Out = 0x8004,
        err_Close_Neport = 0x8005,
        err_Get_Baud = 0x8006,
        /// <summary>
        /// The 0x90xx block carries errors from the communication layer itself, such as CRC, frame
        /// format and timeouts. Its values run up from 0x9000.
        /// </summary>
        MSG_CRC_ERROR = 0x9000,//CRC检验出错
        MSG_FORMAT_ERROR = 0x9001,//数据帧解析出错
        NO_ANTENNAS = 0x9002,//没有可用天线
        NO_PROTOCOL_specified = 0x9003,//没有指定RFID协议
        INVALID_READER_PARAMETER = 0x9004,//无效的读写器参数
        Invalid_protocol_param = 0x9005,//无效的RFID访问参数
        Invalid_func_param = 0x9006,//无效的函数参数
        No_Tag_Find = 0x9007,//没有标签被找到
        err_Invalid_Ip_Addr = 0x9008,
        err_Set_net_ReaderConf = 0x9009,
        err_Get_Ip = 0x900A,//开启网口失败
        err_IO_com = 0x900B,
        err_IO_By_Accident = 0x900C,
        err_Too_Many_Restart = 0x900D,
        INVALID_READER_PARAMKEY = 0x900E,
        err_no_tag_find = 0x900F,
        Firmware_file_format_err = 0x9010,
        bt_write_flash_err = 0x9011,
        bt_verify_flash_err = 0x9012,
        bt_init_update_fw_err = 0x9013,
        bt_cmd_relay_err = 0x9014,
        bt_verify_params_err = 0x9015,
        bt_can_not_find_module = 0x9016,
        err_Not_Support_Op = 0x9017,
        err_Op_TimeOut = 0x9018,
        interal_Msg_Format_err = 0x9019,
        interal_Msg_Crc_err = 0x901A,
        rfid_module_fault = 0x901B,
        rfid_module_initing = 0x901C,
        m6e_module_parse_err = 0x901D,
        opcode_err = 0x901E,
        TM_mod_BackTo_Bootloader_TooMany = 0x901F,
        fw_set_baudrate_err = 0x901E,
        sl_firmware_format_err = 0x901F,
        need_reset_module_err = 0x9020,
        hardware_io_alert_err = 0x9021,
        reset_module_err = 0x9022,
        err_unknown_rdr_type = 0x9023,//无效读写器类型
        err_reader_busy = 0x9024,
        bt_need_oldver_err = 0x9025,
        bt_need_newver_err = 0x9026,
        bt_can_not_reader = 0x9027,
        async_op_running = 0x9028,
        async_invalid_op = 0x9029,
        Missing_Parameter = 0x902A,
        Tcp_Connent_Failed = 0x902B,
        //vs g2模块
        Failure_to_read_the_tag_memory = 0x09,
        /// <summary>
        /// This group uses values below 0x100, so it never overlaps the ranges from 0x0100 upward.
        /// Here OK is 0x50, not zero.
        /// </summary>
        Failure_to_write_data = 0x10,
        Read_TypeC_Tag_ID_Multiple_in_Operation = 0x0B,
        Not_in_mode_Read_TypeC_Tag_ID_Multiple = 0x0D,
        Invalid_parameter = 0x0E,
        Failure_to_kill_a_tag = 0x12,
        Failure_to_lock_a_tag = 0x13,
        Failure_to_read_a_tag = 0x15,
        Not_supported_command = 0x17,
        OK = 0x50,
        OPTION_ERROR = 0x52,
        HIGH_RETURN = 0x53,
        TAG_UNSPPORTED_OR_POWER_LOW = 0x54,
        OVER_MEMORY_OR_PC_ERROR = 0x55,
        TAG_LOCKED = 0x56,
        OPFAILED = 0x57,
        PASSWORD_ERROR_OR_TAG_NO_RESPONE = 0x58,
        LAST_CMD_COMUNICATION = 0x59,
        ONLY_WRITE_PC = 0x60,
        OPFAILED_BUTUNDINE = 0x61,
        ADDRESS_ERROR = 0x62,
        READLENGTH_ERROR = 0x63,
        COMMAND_ERROR = 0x64,
        WFLASH_ERROR = 0x65,
        DATA_UNCOMPLETE = 0x67,
    }
}
